namespace CalvaTia.Alignment.Resources
{
    /// <summary>
    /// Text ids of the alignment commands and their messages. A command's title id starts with
    /// AlignBegin or PositionBegin; CommandAlign reads the rest of the id back as the position.
    /// </summary>
    public static class Strings
    {
        public static string AlignBegin { get { return "Align"; } }
        public static string PositionBegin { get { return "Position"; } }

        public static string AlignLeft { get { return "AlignLeft"; } }
        public static string AlignHorizontal { get { return "AlignHorizontalCenter"; } }
        public static string AlignRight { get { return "AlignRight"; } }
        public static string AlignTop { get { return "AlignTop"; } }
        public static string AlignVertical { get { return "AlignVerticalCenter"; } }
        public static string AlignBottom { get { return "AlignBottom"; } }

        public static string PositionWidth { get { return "PositionWidth"; } }
        public static string PositionHeight { get { return "PositionHeight"; } }
        public static string PositionSize { get { return "PositionSize"; } }

        public static string DistributeHorizontally { get { return "DistributeHorizontally"; } }
        public static string DistributeVertically { get { return "DistributeVertically"; } }
        public static string DistributeResizeHorizontally { get { return "DistributeResizeHorizontally"; } }
        public static string DistributeResizeVertically { get { return "DistributeResizeVertically"; } }
        public static string StackHorizontally { get { return "StackHorizontally"; } }
        public static string StackVertically { get { return "StackVertically"; } }
        public static string SwitchPosition { get { return "SwitchPosition"; } }
        public static string SwitchX { get { return "SwitchX"; } }
        public static string SwitchY { get { return "SwitchY"; } }

        public static string AlignmentStackDefaultGap { get { return "Default gap between stacked shapes"; } }

        /// <summary>
        /// Formatted with Align, this is the title id of the productivity group of the alignment
        /// commands (see CommandGroup).
        /// </summary>
        public static string UI_Group_Position { get { return "Prodiuctivity Command Group " + Productivity.Resources.Headers.ScriptGroup + " {0}"; } }
        public static string Align { get { return "GROUP_COMMANDS_ALIGN"; } }

        public static string AlignmentInformation1NoThinkCellCompatibilityMode { get { return "Select at least one shape that can be aligned."; } }
        public static string AlignmentInformation1ThinkCellCompatibilityMode { get { return "Select at least one shape that can be aligned. In think-cell compatibility mode think-cell elements are left out."; } }

        /// <summary>
        /// {0} is AlignBegin; the doubled braces stay for the detail text formatted in later.
        /// </summary>
        public static string AlignmentInformation2Template { get { return "{0}: {{0}} Click again to change them anyway."; } }
        public static string AlignmentInformation3Template { get { return "The shapes are already aligned {0}."; } }
        public static string AlignmentInformation4Template { get { return "The shapes already have the same {0}."; } }
    }
}
