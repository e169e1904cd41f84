namespace CalvaTia.Alignment
{
    public static class AlignmentConstants
    {
        /// <summary>
        /// Preference key: {0} the settings node, {1} the value type, {2} the entry.
        /// </summary>
        public static readonly string PREFERENCES_KEY_FORMAT_1 = "{0}.{1}.{2}";

        /// <summary>
        /// Put between a shape's text and the hex fill colour written after it: a new paragraph.
        /// </summary>
        public static readonly string FillColorHexMarker = "\r";
    }
}
