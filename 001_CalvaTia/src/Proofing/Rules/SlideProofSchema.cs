namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// Property paths that rules read from the nodes of a check with GetProperty.
    /// </summary>
    public static class SlideProofSchema
    {
        /// <summary>
        /// The shape a shape node stands for.
        /// </summary>
        public const string Shape = "Shape";

        /// <summary>
        /// Whether the node's shape is one the application treats as read-only (a shape of a
        /// read-only master): the user may not change it, so no fix is offered for it.
        /// </summary>
        public const string ShapeIsUnapproved = "Shape.IsReadOnly";

        /// <summary>
        /// The slide size of the checked presentation.
        /// </summary>
        public const string SlideSize = "SlideSize";
    }
}
