using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace MelmeTor.Windows.Libraries
{
	/// <summary>
	/// Named pipe functions of kernel32.dll, used by the pipe server.
	/// </summary>
	public static class Kernel32
	{
		/// <summary>PIPE_ACCESS_DUPLEX: both ends read and write.</summary>
		public const uint DUPLEX = 0x00000003;
		/// <summary>FILE_FLAG_OVERLAPPED: connect, read and write run asynchronously.</summary>
		public const uint OVERLAPPED = 0x40000000;
		/// <summary>PIPE_TYPE_BYTE | PIPE_READMODE_BYTE: data is a stream of bytes.</summary>
		public const uint BYTE = 0x00000000;
		/// <summary>PIPE_WAIT: blocking mode.</summary>
		public const uint WAIT = 0x00000000;

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern SafeFileHandle CreateNamedPipe(
			string pipeName,
			uint openMode,
			uint pipeMode,
			uint maxInstances,
			uint outBufferSize,
			uint inBufferSize,
			uint defaultTimeOut,
			IntPtr securityAttributes);

		/// <summary>
		/// With an overlapped handle this returns 0 at once; GetLastError then tells whether the
		/// connection is pending (997) or already made (535), and the overlap's event is signalled
		/// when a client connects.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern int ConnectNamedPipe(SafeFileHandle namedPipe, IntPtr overlapped);

		/// <summary>
		/// The outcome of the overlapped call last started with this overlap on this handle:
		/// true when it succeeded; else GetLastError tells why.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetOverlappedResult(SafeFileHandle file, IntPtr overlapped, out uint transferred, [MarshalAs(UnmanagedType.Bool)] bool wait);

		/// <summary>
		/// The error code left by the last of these calls on this thread.
		/// </summary>
		public static int GetLastError()
		{
			return Marshal.GetLastWin32Error();
		}
	}
}
