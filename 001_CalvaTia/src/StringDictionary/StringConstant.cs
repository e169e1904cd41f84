namespace CalvaTia.StringDictionary
{
    /// <summary>
    /// Fixed texts of the builder: names of document properties, text id templates and patterns.
    /// </summary>
    public static class StringConstant
    {
        // Names of the information steps; where PowerPoint has a built-in document property of
        // that name, the step is filled from it.
        public const string TitleName = "Title";
        public const string AuthorName = "Author";
        public const string CompanyName = "Company";
        public const string ProducerName = "Producer";
        public const string LastAuthorName = "Last Author";
        public const string CreationDateName = "Creation Date";
        public const string TagsName = "Keywords";

        // Text ids of a step: {0} is the group, {1} the step's name.
        public const string Information = "Information";
        public const string TreeNameTemplate = "{0}_{1}_Title";
        public const string TreeDescriptionTemplate = "{0}_{1}_Description";

        // {0} is the library folder; a match is that folder and the subfolder below it.
        public const string DirectoryExtractor = @"{0}\\[^\\]+";

        // "No {0}" once the article is put in; {0} is then the folder's display name.
        public const string NoSelectionTitleNameTemplate = "{0} {{0}}";
        public const string Literal_ZeroArticle = "No";
    }
}
