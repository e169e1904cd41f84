/*
 * Creates a directory under the user's temp path and deletes it, with its contents, on Dispose;
 * the name is TmpDir_ plus a new GUID unless a name is given. Any directory already at that path
 * is removed first. Failures while deleting, here and in Dispose, are swallowed.
 */
using System;
using System.IO;
using System.Linq;
using MelmeTor.Extensions;

namespace MelmeTor.IO
{
    public class TmpDir : IDisposable
    {
        public TmpDir() : this("TmpDir_" + Guid.NewGuid())
        {
 
        }

        public TmpDir(string name)
        {
            Dir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), name));

            if (Dir.Exists)
            {
                try
                {
                    RecursiveDelete(Dir);
                }
                catch(Exception)
                {
                    
                }
            }

            Dir.Create();
            // Refresh updates the cached Exists state after Create, so Dir reports the new
            // directory.
            Dir.Refresh();
        }

        public void Dispose()
        {
            Dir.Refresh();

            if (Dir.Exists)
            {
                try
                {
                    RecursiveDelete(Dir);
                }
                catch(Exception)
                {
                    
                }
            }
        }

        public DirectoryInfo Dir { get; private set; }


        public bool Contains(string fileName)
        {
            // Only files directly in Dir are checked, and names are matched case-sensitively.
            return Dir.GetFiles().Any(x => x.Name == fileName);
        }

        /// <summary>
        /// Files and subdirectories go first because a non-recursive Delete fails on a directory
        /// that is not empty.
        /// </summary>
        private void RecursiveDelete(DirectoryInfo baseDir)
        {
            baseDir.GetFiles().ForEach_DEPRECATED(x => x.Delete());
            baseDir.GetDirectories().ForEach_DEPRECATED(RecursiveDelete);
            baseDir.Delete();
        }
    }
}
