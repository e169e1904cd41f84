namespace CalvaTia.Configuration
{
    /// <summary>
    /// Texts from which the configurations build the ids of the Productivity component's texts.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// The id of a productivity command group's title: {0} the group header, {1} the group's
        /// own title (as CommandGroup builds it).
        /// </summary>
        public const string Productivity_RemoveProductivityHomeTabGroup = "Prodiuctivity Command Group {0} {1}";

        /// <summary>
        /// The header of the groups that a configuration added to the Home tab.
        /// </summary>
        public static string Productivity_TabGroupWrongConfig
        {
            get { return Productivity.Resources.Headers.ScriptGroup; }
        }
    }
}
