namespace CalvaTia
{
    /// <summary>
    /// Ids of texts that commands and dialogs show, looked up through LocalizedText.
    /// </summary>
    public static class LocalizationKeys
    {
        public const string ShiftCaptions = "ShiftCaptions";
        public const string SomeStuffUpper = "SomeStuffUpper";
        public const string ThereAreNoAdjustableGroups = "ThereAreNoAdjustableGroups";
        public const string SetMargin = "SetMargin";
        public const string MarginDescription = "MarginDescription";
        public const string NoAgendaSection = "NoAgendaSection";
        public const string NonAgendaSlideSection = "NonAgendaSlideSection";
        public const string SlideSection = "SlideSection";

        /// <summary>
        /// Prefix of the ids of language names; the LCID number follows it.
        /// </summary>
        public const string Lcid = "Lcid";
    }
}
