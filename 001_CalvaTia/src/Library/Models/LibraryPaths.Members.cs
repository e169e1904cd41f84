using System;
using System.Collections.Generic;
using System.Linq;

namespace CalvaTia.Library.Models
{
    public partial class LibraryPaths
    {
        /// <summary>
        /// The installed parts whose package is the file at fullPath or lies below it (for a
        /// folder).
        /// </summary>
        public static IEnumerable<LibraryPart> GetPartsForPath(string fullPath, Library library)
        {
            return library.Parts.InstalledParts
                .Where(p => p.Path.LocateSourceFile().FullName.StartsWith(fullPath, StringComparison.OrdinalIgnoreCase))
                .ToArray();
        }

        /// <summary>
        /// Pairs each part with the library path that holds it (null when none does).
        /// </summary>
        public static ExtendedLibraryPart[] ToExtended(IEnumerable<LibraryPart> parts)
        {
            return parts
                .Select(p => new ExtendedLibraryPart(p, p.Container.ComponentByType<Library>().Paths.FindLibraryPath(p.Path.Root)))
                .ToArray();
        }
    }
}
