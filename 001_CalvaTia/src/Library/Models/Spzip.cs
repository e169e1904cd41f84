using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvaTia.Library.Index;
using MelmeTor.Model;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// The package file of a part (a .spzip in older libraries).
    /// </summary>
    public class Spzip
    {
        public Spzip(PartPath partPath)
        {
            PartPath = partPath;
        }

        public PartPath PartPath { get; private set; }

        public FileInfo File { get { return PartPath.LocateSourceFile(); } }

        /// <summary>
        /// The ids of the parts the package stands for: this one.
        /// </summary>
        public SpzipIdlist CreateIdlist()
        {
            return new SpzipIdlist(PartPath);
        }
    }

    /// <summary>
    /// A list of part ids; Emit yields them as part paths for the commands.
    /// </summary>
    public class SpzipIdlist
    {
        private readonly PartPath[] parts;

        public SpzipIdlist(params PartPath[] parts)
        {
            this.parts = parts;
        }

        public PartPath[] Emit()
        {
            return parts.ToArray();
        }
    }

    /// <summary>
    /// A group of slides of a part, not yet taken into a presentation.
    /// </summary>
    public class SlidegroupShell : TreeNode
    {
        public SlidegroupShell(Container container, IEnumerable<IndexEntry> entries) : base(container)
        {
            Entries = entries.ToArray();
        }

        public IndexEntry[] Entries { get; private set; }
    }

    public partial class PartPath
    {
        public Spzip Spzip { get { return new Spzip(this); } }
    }

    public partial class LibraryPart
    {
        /// <summary>The part and all nodes below it.</summary>
        public IEnumerable<TreeNode> ChildrenDescendants()
        {
            return AllNodes();
        }
    }

    public static class DirectoryInfoReflectionExtensions
    {
        /// <summary>
        /// The directory seen as a file system entry, for commands that take a file.
        /// </summary>
        public static FileInfo ReflectionFileInfo(this DirectoryInfo directory)
        {
            return new FileInfo(directory.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }
    }
}
