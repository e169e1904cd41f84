using MelmeTor.Model.Commands;

namespace MelmeTor.Model
{
    /// <summary>
    /// The id format of a CommandPath: [configuration.]command[Large][_index][.child]. The command
    /// id is the Title.Id of a command: by default its type name ("CommandShowManual"), else any
    /// title id ("Confirm", "AlignLeft", "CmdSettings"). A first segment is the configuration only
    /// where it lacks the known prefixes below and the next segment has one ("Config.CommandX");
    /// otherwise the first segment is the command ("Confirm", "CommandMenuX.3").
    /// </summary>
    public partial class CommandPath
    {
        public static readonly string AddLevel = ".";

        public static readonly string COMMAND_ID_FORMAT = "Command";
        public static readonly string CURRENT_RULE_FORMAT = "CurrentRule";
        public static readonly string LOAD_DATA_FORMAT = "LoadData";
        public static readonly string LOAD_ADD_DATA_FORMAT = "LoadAddData";
        public static readonly string VIEW_ACTION_FORMAT = "ViewAction";
        public static readonly string VIEW_ACTION_DELETE_ROW = "ViewActionDeleteRow";
        public static readonly string SEND_AS_EMAIL = COMMAND_ID_FORMAT + "SendAsEmail";

        /// <summary>
        /// ToString writes the Large size as this suffix of the command segment.
        /// </summary>
        public static readonly string IconSizeLargeSuffix = IconSize.Large.ToString();

        /// <summary>
        /// ToString writes no size prefix, so none is in use.
        /// </summary>
        public static readonly string IconSizePrefix = string.Empty;

        string configuration;
        string commandId;
        int commandIndex;
        string childCommandId;
        int childCommandIndex;
        IconSize size;

        /// <summary>
        /// The command's Id is the command id of this path; configuration, index and size do not
        /// count.
        /// </summary>
        public bool MatchesId(CommandBase command)
        {
            return command != null && command.Id == CommandId;
        }

        public bool ChildMatchesId(CommandBase command)
        {
            return command != null && command.Id == ChildCommandId;
        }
    }
}
