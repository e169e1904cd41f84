namespace CalvaTia.Proofing
{
    /// <summary>
    /// Ids of the proofing settings (the settings tree derives their title and description
    /// resources from them) and other fixed keys of the proofing component.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// The manual page of the proofing pane, as CommandShowManual names it for ProofingDocument.
        /// </summary>
        public const string OPEN_PROOFING_HELP = "proofing";

        public const string SETTINGS_DISPLAY_NAME = "proofing_display";

        public const string GROUPING_TYPE = "proofing_grouping_type";

        public const string GROUPING_LEVEL = "proofing_grouping_level";

        public const string NAVIGATOR_VISIBILITY = "proofing_navigator_visibility";

        public const string SHOW_SHADED_SHAPES = "proofing_show_shaded_shapes";

        /// <summary>
        /// The check looks the read-only master option up by this text in the setting ids.
        /// </summary>
        public const string READ_ONLY_MASTER = "isReadOnlyMaster";

        /// <summary>
        /// The id of an empty localized text: a rule group with this id is not listed.
        /// </summary>
        public const string EMPTY = "empty";
    }
}
