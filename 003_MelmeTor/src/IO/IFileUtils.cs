using System.IO;

namespace MelmeTor.IO
{
    /// <summary>
    /// File operations that callers get from the container's factory, so that they can be replaced.
    /// </summary>
    public interface IFileUtils
    {
        bool IsWritable(DirectoryInfo dir);
        void Copy(FileInfo source, FileInfo destination, bool overwrite);
    }

    /// <summary>
    /// The file system's implementation of IFileUtils.
    /// </summary>
    public class DiskFileUtils : IFileUtils
    {
        /// <summary>
        /// True when a file can be created in the folder; a missing folder is not writable.
        /// </summary>
        public bool IsWritable(DirectoryInfo dir)
        {
            if (dir == null || !dir.Exists)
                return false;
            var probe = Path.Combine(dir.FullName, Path.GetRandomFileName());
            try
            {
                using (File.Create(probe, 1, FileOptions.DeleteOnClose))
                {
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the destination folder when it is missing.
        /// </summary>
        public void Copy(FileInfo source, FileInfo destination, bool overwrite)
        {
            destination.Directory.CreateIfNotExists();
            source.CopyTo(destination.FullName, overwrite);
        }
    }
}
