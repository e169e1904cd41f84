using MelmeTor.Model.Commands;

namespace MelmeTor.Model
{
    /// <summary>
    /// The id format of a CommandPath: [configuration.]command[Large][_index][.child]. A command
    /// segment starts with one of the known prefixes; a first segment without one is the
    /// configuration. The command id is the Title.Id of a command, which by default is the
    /// command's type name, so it starts with "Command".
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
