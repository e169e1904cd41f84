/*
 * Holds the settings shared by export jobs: the PowerPoint version, part path, output directory
 * and a prototype index entry. Clone makes a shallow copy, so a clone shares the Prototype,
 * PartPath and Dir objects. CreateGroupClone therefore first replaces the copy's Prototype with
 * Prototype.Clone(), then sets the group id, index and size on that returned entry rather than
 * through the shared reference.
 */
using System.IO;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor.Application.Deployment;

namespace CalvaTia.Library.Publishing
{
    public partial class ExportJobDescription
    {
        private Version pPTVersion;
        private PartPath partPath;
        private DirectoryInfo dir;
        private IndexEntry prototype;

        public ExportJobDescription()
        {
        }

        public ExportJobDescription Clone()
        {
            // MemberwiseClone keeps the runtime type, so a derived description clones as its own
            // type.
            return MemberwiseClone() as ExportJobDescription;
        }

        public virtual ExportJobDescription CreateGroupClone(string id, int index, int size)
        {
            ExportJobDescription result = Clone();
            // Throws NullReferenceException if Prototype was never set.
            result.Prototype = result.Prototype.Clone();
            result.Prototype.GroupId = id;
            result.Prototype.GroupIndex = index;
            result.Prototype.GroupSize = size;
            return result;
        }

        public Version PPTVersion
        {
            get { return pPTVersion; }
            set { pPTVersion = value; }
        }

        public PartPath PartPath
        {
            get { return partPath; }
            set { partPath = value; }
        }

        public DirectoryInfo Dir
        {
            get { return dir; }
            set { dir = value; }
        }

        public IndexEntry Prototype
        {
            get { return prototype; }
            set { prototype = value; }
        }
    }
}
