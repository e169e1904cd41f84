using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace MelmeTor.IO.NamedPipes
{
	/// <summary>
	/// Pipe names and the native call with which the client opens the pipes that Server creates:
	/// \\.\pipe\ followed by the name and the pipe's index.
	/// </summary>
	public partial class Client
	{
		private const string DEVICENAMEPIPEPREFIX = @"\\";
		/// <summary>"." is the local machine.</summary>
		private const string MachineName = ".";
		private const string PIPENAMEPREFIX = @"\pipe\";

		private static class NativeMethods
		{
			[Flags]
			public enum GenericFlags : uint
			{
				GenericRead = 0x80000000,
				GenericWrite = 0x40000000
			}

			public enum CreationDisposition : uint
			{
				OpenExisting = 3
			}

			[Flags]
			public enum FileAttributes : uint
			{
				FileFlagOverlapped = 0x40000000
			}

			[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
			public static extern SafeFileHandle CreateFile(
				string fileName,
				GenericFlags desiredAccess,
				uint shareMode,
				IntPtr securityAttributes,
				CreationDisposition creationDisposition,
				FileAttributes flagsAndAttributes,
				IntPtr templateFile);
		}
	}
}
