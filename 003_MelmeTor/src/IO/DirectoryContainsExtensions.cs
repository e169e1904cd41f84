using System;
using System.IO;

namespace MelmeTor.IO
{
    public static class DirectoryContainsExtensions
    {
        /// <summary>
        /// True when other lies below dir; with orEqual also when both are the same folder
        /// (paths compared without case).
        /// </summary>
        public static bool Contains(this DirectoryInfo dir, DirectoryInfo other, bool orEqual)
        {
            var parent = dir.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var child = other.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (string.Equals(parent, child, StringComparison.OrdinalIgnoreCase))
                return orEqual;
            return child.StartsWith(parent + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
