namespace MelmeTor.FixedResources
{
    /// <summary>
    /// Texts that are not translated.
    /// </summary>
    public static class Resources
    {
        public static class Terms
        {
            public const string SelectShapeFirst = "Select a shape first.";
            public const string SelectStyleFirst = "Select a style first.";
            public const string StylesRelationMissing = "This presentation has no styles loaded from the library.";
            public const string CreateMissingStyleRelations = "Creating missing style relations";
            /// <summary>{0} is the style name.</summary>
            public const string ApplyStyleTo = "Apply style {0}";
            /// <summary>{0} is the part's id hash.</summary>
            public const string PartCouldNotBeFound = "The library part {0} could not be found.";
            public const string CannotCreateLink = "The library presentation has no style layouts to link.";
        }
    }
}
