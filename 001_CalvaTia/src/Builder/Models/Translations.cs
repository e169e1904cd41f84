namespace CalvaTia.Builder.Models
{
    /// <summary>
    /// Text id templates of the builder.
    /// </summary>
    public static class Translations
    {
        // {0} is the node type, {1} the step's id.
        public const string BuilderNodeTitle = "{0}_{1}_Title";
        public const string BuilderNodeDescription = "{0}_{1}_Description";

        // Text of a step's result count: {0} is the count, {1} what the results are.
        public const string BuilderResultsCount = "BuilderResultsCount";
    }
}
