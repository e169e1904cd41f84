/*
 * Turns a drive-letter path on a mapped network drive into its UNC form through the Windows
 * WNetGetUniversalName call, and lists drives whose type is Network. The path is first made
 * absolute and must start with a letter, a colon and a backslash. The call is tried with a buffer
 * the size of the struct; if Windows reports that it needs more room, the call is repeated with an
 * unmanaged buffer of the size Windows returned. Any failure yields an empty string, and the error
 * code is logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using MelmeTor.Logging;

namespace MelmeTor.IO
{
    public class NetworkDriveUtils
    {
        protected const int MAX_PATH = 260;
        
        protected const int NO_ERROR = 0;
        protected const int ERROR_ACCESS_DENIED = 5;
        protected const int ERROR_WRONG_LEVEL = 124;
        protected const int ERROR_MORE_DATA = 234;
        protected const int ERROR_NOT_CONNECTED = 2250;

        protected const int UNIVERSAL_NAME_INFO_LEVEL = 1;
        protected const int MAX_SI50_ENTRIES = 20;

        [DllImport("mpr", CharSet = CharSet.Auto)]
        protected static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, ref UNIVERSAL_NAME_INFO lpBuffer, ref int lpBufferSize);

        [DllImport("mpr", CharSet = CharSet.Auto)]
        protected static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, IntPtr lpBuffer, ref int lpBufferSize);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        protected struct UNIVERSAL_NAME_INFO
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpUniversalName;
        }
        

        /// <summary>
        /// GetDrives runs at the call, while the Network filter runs only as the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<DriveInfo> MappedNetworkDrives()
        {
            return DriveInfo.GetDrives().Where(x => x.DriveType == DriveType.Network);
        }

        public static string NetworkDrivePathToUnc(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            // A relative path is resolved against the current directory first, so "docs\a.txt"
            // with current directory Z:\ becomes Z:\docs\a.txt.
            path = Path.GetFullPath(path);

            if (!IsValidDrivePath(path))
            {
                return string.Empty;
            }

            var universalNameInfo = new UNIVERSAL_NAME_INFO();

            // Test initial bufferSize. 

            var bufferSize = Marshal.SizeOf(universalNameInfo);

            // On ERROR_MORE_DATA, Windows writes the size it needs into bufferSize, which the
            // retry below allocates.
            var result = WNetGetUniversalName(path, UNIVERSAL_NAME_INFO_LEVEL, ref universalNameInfo, ref bufferSize);

            if (result == ERROR_MORE_DATA)
            {
                var buffer = Marshal.AllocHGlobal(bufferSize);

                try
                {
                    // Our original buffer was to small, resize buffer and grab actual error data.

                    result = WNetGetUniversalName(path, UNIVERSAL_NAME_INFO_LEVEL, buffer, ref bufferSize);

                    if (result == NO_ERROR)
                    {
                        // The buffer holds a pointer to the name string, and the string sits
                        // inside that same buffer, so the struct is marshalled out before the
                        // buffer is freed.
                        universalNameInfo = (UNIVERSAL_NAME_INFO)Marshal.PtrToStructure(buffer, typeof(UNIVERSAL_NAME_INFO));
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer);
                }
            }

            // NO_ERROR arrives here either from the first call, when the struct was big enough, or
            // from the retry.
            if (result == NO_ERROR)
            {
                return universalNameInfo.lpUniversalName;
            }

            Logger.Debug("Network drive path to unc throw an error: {0}", result);

            return string.Empty;
        }

        private static bool IsValidDrivePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            // Only the first three characters are checked: "Z:\share\f" passes, while a UNC path
            // such as "\\server\share" fails at its first character.
            var drive = char.ToUpper(path[0]);

            return 'A' <= drive && drive <= 'Z' &&
                   path[1] == Path.VolumeSeparatorChar &&
                   path[2] == Path.DirectorySeparatorChar;
        }
    }

}
