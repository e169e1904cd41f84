using System;
using System.Runtime.InteropServices;

namespace MelmeTor.Os
{
    /// <summary>
    /// Moves files to the Windows recycle bin through the shell (SHFileOperation).
    /// </summary>
    public static class RecycleBin
    {
        [Flags]
        public enum FileOperationFlags : ushort
        {
            /// <summary>Keeps the file restorable (recycle bin instead of deletion).</summary>
            FOF_ALLOWUNDO = 0x0040
        }

        private const uint FO_DELETE = 0x0003;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT fileOp);

        /// <summary>
        /// Deletes the file with the shell; returns true when the shell reports success. A path
        /// that does not exist fails without an exception.
        /// </summary>
        public static bool Send(string path, FileOperationFlags flags)
        {
            var op = new SHFILEOPSTRUCT
            {
                wFunc = FO_DELETE,
                // The shell expects a list ended by two null characters.
                pFrom = path + "\0\0",
                fFlags = (ushort)flags
            };
            return SHFileOperation(ref op) == 0;
        }
    }
}
