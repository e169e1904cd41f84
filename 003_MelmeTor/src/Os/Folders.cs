using System;
using System.IO;

namespace MelmeTor.Os
{
    /// <summary>
    /// The user's and the system's well-known folders. A folder the system does not have gives
    /// an empty string (Temp always has a value).
    /// </summary>
    public static class Folders
    {
        public static string ProgramFiles { get { return Get(Environment.SpecialFolder.ProgramFiles); } }
        public static string ProgramFilesX86 { get { return Get(Environment.SpecialFolder.ProgramFilesX86); } }
        public static string ProgramData { get { return Get(Environment.SpecialFolder.CommonApplicationData); } }
        public static string AppDataLocal { get { return Get(Environment.SpecialFolder.LocalApplicationData); } }
        public static string AppDataRoaming { get { return Get(Environment.SpecialFolder.ApplicationData); } }
        public static string Desktop { get { return Get(Environment.SpecialFolder.DesktopDirectory); } }
        public static string Documents { get { return Get(Environment.SpecialFolder.MyDocuments); } }
        public static string Temp { get { return Path.GetTempPath(); } }

        private static string Get(Environment.SpecialFolder folder)
        {
            return Environment.GetFolderPath(folder);
        }
    }
}
