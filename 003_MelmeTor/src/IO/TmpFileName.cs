using System;
using System.IO;

namespace MelmeTor.IO
{
    /// <summary>
    /// Names a file in the temp path without creating it; Dispose deletes the file if it exists.
    /// </summary>
    public class TmpFileName : IDisposable
    {
        public TmpFileName()
            : this("TmpFileName" + new Random().Next() + ".tmp")
        {

        }

        public TmpFileName(string name)
        {
            File = new FileInfo(Path.Combine(Path.GetTempPath(), name));
        }

        public TmpFileName(bool writeDummy)
            : this()
        {
            // Writes placeholder text so the file exists from construction on.
            if (writeDummy)
                System.IO.File.WriteAllText(File.FullName, "Dummy test!");
        }

        public void Dispose()
        {
            if (File.Exists)
            {
                try
                {
                    // Delete failures are swallowed, so Dispose never throws for a locked file.
                    File.Delete();
                }
                catch(Exception)
                {
                    
                }
                // Refreshes so File.Exists reports the state after the delete attempt.
                File.Refresh();
            }
        }

        public FileInfo File { get; private set; }

        /// <summary>
        /// Get the directory of the temporary file.
        /// Be careful not to create a file here, otherwise the dispose won't work!
        /// </summary>
        public string DirectoryName
        {
            get { return File.DirectoryName; }
        }
    }
}
