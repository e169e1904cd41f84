namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// Texts of the grouping nodes. Each is the key of its localized text and, where no
    /// translation exists, the text itself.
    /// </summary>
    public static class GroupingTexts
    {
        public static string PresentationToolTip0
        {
            get { return "All tasks of the presentation"; }
        }

        /// <summary>
        /// {0} is the number of tasks.
        /// </summary>
        public static string TasksFormat0
        {
            get { return "{0} tasks"; }
        }
    }
}
