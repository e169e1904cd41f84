namespace CalvaTia.Productivity.Commands
{
    public partial class CommandRemoveUnusedMasterLayouts
    {
        /// <summary>
        /// Messages of the result box; {0} is the label of what was removed, {{0}} the count.
        /// </summary>
        private static class Texts
        {
            public static readonly string MSGBOX_MSG_NO_ITEM = "No unused {0} were found.";
            public static readonly string MESSAGE_COUNT = "{{0}} unused {0} were removed.";
        }

        private static class Label
        {
            public static readonly string RemoveMasterLayout = "slide masters and layouts";
        }
    }
}
