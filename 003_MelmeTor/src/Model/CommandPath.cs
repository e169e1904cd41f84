/*
 * Parses a command id string into an optional configuration, a command id with an optional numeric
 * index and icon size, and an optional child given either as an id or as an index. The string
 * constructor runs three steps in a fixed order, each consuming segments and passing the rest on:
 * the configuration is taken first, then the command segment, then the child. ToString rebuilds a
 * string from the parsed fields. Equality compares all six fields, and the hash code is taken from
 * ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelmeTor.Extensions;

namespace MelmeTor.Model
{
    public partial class CommandPath : IEquatable<CommandPath>
    {
        public enum IconSize
        {
            Normal,
            Large,
        }

        #region Constructors
        /// <summary>
        /// Index fields use -1 to mean "no index"; ToString and ParseChildCommand rely on that
        /// value.
        /// </summary>
        public CommandPath()
        {
            Configuration = string.Empty;
            CommandId = string.Empty;
            CommandIndex = -1;
            ChildCommandId = string.Empty;
            ChildCommandIndex = -1;
        }

        /// <summary>
        /// The two-part constructors join their parts with AddLevel and reparse the result through
        /// the string constructor.
        /// </summary>
        public CommandPath(string commandId, int index)
            : this(commandId + AddLevel + index)
        {
        }

        public CommandPath(string commandId, string childCommand)
            : this(commandId + AddLevel + childCommand)
        {
        }

        public CommandPath(string id)
            : this()
        {
            IEnumerable<string> items = id.SplitByPeriod();
            items = ParseIndex(items);
            items = ParseSize(items);
            ParseChildCommand(items);
        }
        #endregion

        #region Static
        /// <summary>
        /// Separates a trailing numeric index from the command id inside the command segment.
        /// </summary>
        public static readonly string UNIQUENESS_SEPARATOR = "_";

        public static CommandPath CreateWithConfig(string configuration, string id)
        {
            // A null or empty configuration leaves the id to be parsed unchanged.
            return new CommandPath(string.IsNullOrEmpty(configuration) ? id : configuration + AddLevel + id);
        }
        #endregion

        #region Private Methods
        private IEnumerable<string> ParseIndex(IEnumerable<string> items)
        {
            // A first segment without a known command prefix is taken as the configuration, but
            // only where a command with a known prefix follows it: a lone segment, or one followed
            // by a child, is the command itself.
            if(!IsValidPart(items.First()) && items.Skip(1).Any() && IsValidPart(items.ElementAt(1)))
            {
                Configuration = items.First();
                items = items.SkipFirst();
            }
            return items;
        }

        private IEnumerable<string> ParseSize(IEnumerable<string> items)
        {
            // The index is stripped before the size suffix, so the suffix is detected only when it
            // sits directly before the index.
            string sizeParsed = items.First();
            sizeParsed = ParseIndex(sizeParsed);
            sizeParsed = ParseSize(sizeParsed);

            CommandId = sizeParsed.StripBegin(IconSizePrefix);
            // Throws if nothing remains: an all-digit command segment, for example, is consumed
            // as the index and leaves CommandId empty. Command ids are title ids of any form.
            ThrowUtils.ThrowIfFalse<InvalidOperationException>(CommandId.Length > 0, "CommandId '{0}' is not valid.", CommandId);
            return items.SkipFirst();
        }

        /// <summary>
        /// Only the first remaining segment is read, and any segments after it are ignored. For
        /// example, "5" sets ChildCommandIndex to 5, while "Edit" sets ChildCommandId. int.TryParse
        /// also accepts a signed value such as "-1", which leaves the index equal to its no-index
        /// value.
        /// </summary>
        private void ParseChildCommand(IEnumerable<string> items)
        {
            if(items.Any())
            {
                string suffix = items.First();
                int childIndex = 0;
                if(int.TryParse(suffix, out childIndex))
                {
                    ChildCommandIndex = childIndex;
                }
                else
                {
                    ChildCommandId = suffix;
                }
            }
        }

        private string ParseIndex(string commandIdPart)
        {
            string[] parts = new string[] { UNIQUENESS_SEPARATOR };
            // RemoveEmptyEntries drops empty pieces, so doubled separators collapse when the parts
            // are rejoined. For example, "A__B" becomes "A_B".
            string[] split = commandIdPart.Split(parts, StringSplitOptions.RemoveEmptyEntries);
            // Example: "Open_2" splits into ["Open", "2"], which sets CommandIndex to 2 and
            // returns "Open". A run of digits too large for int makes int.Parse throw
            // OverflowException.
            if(split.Last().All(StringExtensions.IsDigit))
            {
                CommandIndex = int.Parse(split.Last());
                split = split.SkipLast().ToArray();
            }
            return split.Join(UNIQUENESS_SEPARATOR);
        }

        private string ParseSize(string commandIdPart)
        {
            if(commandIdPart.EndsWith(IconSizeLargeSuffix))
            {
                Size = IconSize.Large;
                commandIdPart = commandIdPart.StripEnd(IconSizeLargeSuffix);
            }
            return commandIdPart;
        }
        #endregion

        #region Properties
        public string Configuration
        {
            get
            {
                return configuration;
            }
            set
            {
                configuration = value;
            }
        }

        public string CommandId
        {
            get
            {
                return commandId;
            }
            set
            {
                commandId = value;
            }
        }

        public int CommandIndex
        {
            get
            {
                return commandIndex;
            }
            set
            {
                commandIndex = value;
            }
        }

        public string ChildCommandId
        {
            get
            {
                return childCommandId;
            }
            set
            {
                childCommandId = value;
            }
        }

        public int ChildCommandIndex
        {
            get
            {
                return childCommandIndex;
            }
            set
            {
                childCommandIndex = value;
            }
        }

        public IconSize Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }
        #endregion

        #region IEquatable
        public override bool Equals(object obj)
        {
            return Equals(obj as CommandPath);
        }

        public override int GetHashCode()
        {
            return ToString().SafeGetHashCode();
        }

        public bool Equals(CommandPath other)
        {
            return Utils.IsNotNull(other) &&
                Utils.AreEqual(Configuration, other.Configuration) &&
                Utils.AreEqual(CommandId, other.CommandId) &&
                Utils.AreEqual(CommandIndex, other.CommandIndex) &&
                Utils.AreEqual(ChildCommandId, other.ChildCommandId) &&
                Utils.AreEqual(ChildCommandIndex, other.ChildCommandIndex) &&
                Utils.AreEqual(Size, other.Size);
        }
        #endregion

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            if(!string.IsNullOrEmpty(Configuration))
            {
                result.Append(Configuration);
            }
            // The command id always follows, and AddLevel marks the level boundary after any
            // configuration.
            result.AppendPrefixed(AddLevel, CommandId);
            if(Size != IconSize.Normal)
            {
                // The enum name Large is appended here, not IconSizeLargeSuffix.
                result.Append(IconSize.Large.ToString());
            }
            if(CommandIndex != -1)
            {
                result.AppendPrefixed(UNIQUENESS_SEPARATOR, CommandIndex.ToString());
            }
            // When both are present, the child index takes precedence over ChildCommandId.
            if(ChildCommandIndex != -1)
            {
                result.AppendPrefixed(AddLevel, ChildCommandIndex.ToString());
            }
            else if(!string.IsNullOrEmpty(ChildCommandId))
            {
                result.AppendPrefixed(AddLevel, ChildCommandId);
            }
            return result.ToString();
        }

        /// <summary>
        /// Returns true when the segment starts with any of the six known command prefixes.
        /// ParseIndex uses this test to decide whether a leading segment is a configuration.
        /// </summary>
        private bool IsValidPart(string value)
        {
            return value.StartsWith(COMMAND_ID_FORMAT) || value.StartsWith(CURRENT_RULE_FORMAT) || value.StartsWith(LOAD_DATA_FORMAT) || value.StartsWith(LOAD_ADD_DATA_FORMAT) || value.StartsWith(VIEW_ACTION_FORMAT) || value.StartsWith(VIEW_ACTION_DELETE_ROW);
        }

        public static IconSize ParseIconSize(Object parameter)
        {
            // A string is parsed case-sensitively by Enum.Parse, which throws ArgumentException
            // for an unknown name. Any non-string parameter, including null, yields Large.
            return parameter is string ? (IconSize)Enum.Parse(typeof(IconSize), parameter as string) : IconSize.Large;
        }
    }

}
