using System;
using System.IO;
using System.Linq;

namespace CalvaTia.Library.Models
{
    public partial class LibraryPart
    {
        /// <summary>
        /// True when the file is this part's package (paths compared without case).
        /// </summary>
        public bool HasFile(FileInfo file)
        {
            return file != null && string.Equals(Path.LocateSourceFile().FullName, file.FullName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads the date and entry types again from the installed index file.
        /// </summary>
        public void Refresh()
        {
            var parts = ParentOfType<LibraryParts>();
            if (parts == null)
                return;
            var file = parts.IndexFile(Path);
            if (!file.Exists)
                return;
            var index = Index.IndexFile.Load(Container, file, new Versioning.Converters(Container), false).Result;
            FileDate = index.PartDate;
            IndexEntryTypes = index.Entries.Select(entry => entry.Type).Distinct().ToArray();
        }
    }
}
