using System;
using System.IO;

namespace CalvaTia.Library.Publishing
{
    /// <summary>
    /// A file that publishing would create exists already.
    /// </summary>
    public class FileAlreadyExistsException : IOException
    {
        public FileAlreadyExistsException(FileInfo file) : base(string.Format("The file {0} exists already.", file.FullName))
        {
            File = file;
        }

        public FileInfo File { get; private set; }
    }
}
