namespace CalvaTia.Library.Versioning
{
    /// <summary>
    /// Names in the index files (element and attribute names, type values) that the converters
    /// read and write, and preference keys they move. The newest names are the property names of
    /// IndexEntry, which the XML serializer writes.
    /// </summary>
    public static class Consts
    {
        public static readonly string APP_PREFERENCES_CUSTOM_PATHS = "LibraryCustomPaths";
        public static readonly string APP_PREFERENCES_CUSTOM_PATHS_ID = "0:20:21:12";

        public static readonly string INDEX_ROOT = "Path";
        public static readonly string INDEX_ROOT_FOLDER = "Root";
        public static readonly string INDEX_PATH = "File";
        public static readonly string INDEX_ENTRY = "IndexEntry";
        public static readonly string INDEX_ID = "ID";
        public static readonly string INDEX_VERSION = "Version";
        public static readonly string INDEX_DISPLAYED_LIBRARY = "DisplayedLibrary";
        public static readonly string INDEX_TYPE = "Type";
        public static readonly string INDEX_NAME = "Title";
        public static readonly string INDEX_KEYWORDS = "Category";
        public static readonly string INDEX_DESC = "Text";
        public static readonly string INDEX_AUTHOR = "Author";
        public static readonly string INDEX_SLIDE_WDITH = "SlideWidth";
        public static readonly string INDEX_SLIDE_HEIGHT = "SlideHeight";
        public static readonly string INDEX_SHAPE_ID = "ShapeId";
        public static readonly string INDEX_GROUP = "GroupId";
        public static readonly string INDEX_GROUP_POSITION = "GroupIndex";
        public static readonly string INDEX_GROUP_MEMBERS = "GroupSize";

        /// <summary>Root and path value of a part in the library's top folder (left out of IDs).</summary>
        public static readonly string ROOT_LIBRARY = ".";

        public static readonly string TYPE_MASTERS = "Masters";
        public static readonly string TYPE_TEMPLATE = "Template";
        public static readonly string TYPE_AGENDA = "Agenda";
        public static readonly string TYPE_TOC = "TOC";
        public static readonly string TYPE_DIVIDER = "Divider";

        public static readonly string LOG_CONVERSION_UPDATING_PREFERENCES = "Converting the library path preferences";
        public static readonly string LOG_CONVERSION_UPDATING_DIR = "Moving part folder {0} to {1}";
    }
}
