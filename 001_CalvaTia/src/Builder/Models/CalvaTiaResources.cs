namespace CalvaTia.Builder.Models
{
    /// <summary>
    /// Messages of the builder's previews: {0} is the library item.
    /// </summary>
    public static class CalvaTiaResources
    {
        public static string ExceptionDuplicateFound { get { return "A preview of '{0}' is already shown."; } }
        public static string ExceptionCopyNotFound { get { return "No preview of '{0}' is shown."; } }
    }
}
