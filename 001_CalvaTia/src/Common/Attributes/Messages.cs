namespace CalvaTia.Common.Attributes
{
    /// <summary>
    /// Texts used when attribute values are shown or compared.
    /// </summary>
    public static class Messages
    {
        public static string ListEntrySeparator { get { return ", "; } }
        public static string Colon { get { return ": "; } }
        public static string Variant { get { return "Variant "; } }
        public static string ErrorCannotCompareShapeSizes { get { return "Shape sizes can only be compared with shape sizes."; } }
    }
}
