namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// Ids of the localized texts of the workspace rule's warning: where the shape lies, which
    /// area it leaves, the edges it crosses ({0} is the offset) and the fixes offered.
    /// </summary>
    public static class LocalizedTextValues
    {
        public const string Master = "Master";
        public const string SlideColon = "SlideColon";

        public const string AreaContent = "AreaContent";
        public const string AreaPadding = "AreaPadding";

        /// <summary>
        /// The warning message: {0} is where the shape lies, {1} the area it leaves.
        /// </summary>
        public const string ShapesIsOutsidet = "ShapesIsOutsidet";

        public const string LeftEdge = "LeftEdge";
        public const string TopEdge = "TopEdge";
        public const string RightEdge = "RightEdge";
        public const string BottomEdge = "BottomEdge";

        public const string ResolverMove = "ResolverMove";
        public const string ResolverResize = "ResolverResize";
    }
}
