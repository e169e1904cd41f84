using System.IO;
using MelmeTor.IO;

namespace CalvaTia.Library.Models
{
    public partial class LibraryPath
    {
        /// <summary>
        /// True when the folder is this library's folder or lies below it; false while the path
        /// has no folder.
        /// </summary>
        public bool Contains(DirectoryInfo dir)
        {
            var root = Dir();
            return root != null && dir != null && root.Contains(dir, true);
        }

        /// <summary>
        /// The library's folder as a file system entry (see Dir); null while the path has no folder.
        /// </summary>
        public FileSystemInfo File
        {
            get { return Dir(); }
        }
    }
}
