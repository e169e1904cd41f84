namespace CalvaTia.Library.Models
{
    public partial class TreeLibrary
    {
        /// <summary>
        /// The library folder with a trailing separator, which the full name of every file inside
        /// it contains; "\0" (in no path) while the library has no folder.
        /// </summary>
        public string ComparisonString()
        {
            return Path == null ? "\0" : Path.FullName.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
        }
    }
}
