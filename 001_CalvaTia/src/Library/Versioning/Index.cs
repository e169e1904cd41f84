namespace CalvaTia.Library.Versioning
{
    /// <summary>
    /// Names of the first index format that Converter01_Renamings writes.
    /// </summary>
    public static class Index
    {
        public static readonly string CollectionName = "IndexFile";
        public static readonly string VersionAttr = "Version";
        public static readonly string TemplateEntryTypeName = "Template";
        public static readonly string TemplateEntryTypeAttr = "tt";
    }
}
