namespace CalvaTia.Common.Nodes
{
    /// <summary>
    /// Settings of the task editor: the keys of the texts shown while a task job runs.
    /// </summary>
    public sealed class Editor
    {
        private static readonly Editor defaultInstance = new Editor();

        public static Editor Default
        {
            get { return defaultInstance; }
        }

        public string TxtPleaseWait { get; set; } = "TxtPleaseWait";

        public string TxtWorkingOnUndo { get; set; } = "TxtWorkingOnUndo";
    }
}
