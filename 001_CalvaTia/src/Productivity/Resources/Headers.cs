namespace CalvaTia.Productivity.Resources
{
    /// <summary>
    /// Headers that the productivity panes put into their ids.
    /// </summary>
    public static class Headers
    {
        /// <summary>
        /// Part of every command group's title id.
        /// </summary>
        public static string ScriptGroup { get { return "Script"; } }
    }
}
