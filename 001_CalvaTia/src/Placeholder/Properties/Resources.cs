namespace CalvaTia.Placeholder.Properties
{
    /// <summary>
    /// String resources of the placeholders: only the entries the code reads. The Suffix and
    /// Error...Updated entries end text ids that start with a command's name.
    /// </summary>
    public static class Resources
    {
        // Markers in a shape's text: "{date}dd.MM.yyyy{/date}" becomes today's date in that
        // format; "{filename}" and "{initials}" become the file name and the user's initials.
        public static string PlaceholderDateOpen { get { return "{date}"; } }
        public static string PlaceholderDateClose { get { return "{/date}"; } }
        public static string PlaceholderFilenameOpen { get { return "{filename}"; } }
        public static string PlaceholderInitialsOpen { get { return "{initials}"; } }

        // Ends the name of a master shape that stands on every slide of the presentation.
        public static string PlaceholderPresentationWide { get { return "[all slides]"; } }

        public static string SuffixDescription { get { return "Description"; } }
        public static string SuffixQuestion { get { return "Question"; } }
        public static string SuffixQuestionDetails { get { return "QuestionDetails"; } }
        public static string ErrorNothingWasUpdated { get { return "ErrorNothingWasUpdated"; } }

        public static string ErrorAgendaNoFirstSlideSelected { get { return "The placeholder is not on a slide."; } }
        public static string ErrorAgendaNoFirstSlideInSectionfound { get { return "The slide of the placeholder is in no section."; } }
        public static string CommandNavigateSpPlaceholderErrorNoPlaceholders { get { return "The presentation holds no such placeholder."; } }
        public static string CommandNavigateSpPlaceholderConfirmationTitle { get { return "Last placeholder"; } }
        public static string CommandNavigateSpPlaceholderConfirmation { get { return "This was the last placeholder. Start again at the first one?"; } }
        public static string TaskFindPlaceholderErrorTemplateNotFound { get { return "No template was found for the placeholder '{0}'."; } }
    }
}
