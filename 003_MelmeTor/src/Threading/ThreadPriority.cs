/*
 * Raises the calling thread to the Win32 time-critical priority through kernel32's
 * SetThreadPriority; GetThreadPriority is declared alongside.
 */
using System;
using System.Runtime.InteropServices;

namespace MelmeTor.Threading
{
	public class ThreadPriority
	{
		/// <summary>
		/// Sets the thread Realtime priority.
		/// </summary>
		public static void SetRealtime()
		{
			// GetCurrentThread gives a pseudo-handle meaning the caller's thread;
			// SetThreadPriority's result is ignored.
			PInvoke.SetThreadPriority(PInvoke.GetCurrentThread(), PInvoke.THREAD_PRIORITY_TIME_CRITICAL);
		}

		private static class PInvoke
		{
			public const int THREAD_PRIORITY_TIME_CRITICAL = 15;

			[DllImport("kernel32.dll")]
			public static extern IntPtr GetCurrentThread();

			[DllImport("kernel32.dll")]
			public static extern bool SetThreadPriority(IntPtr hObject, int nPriority);

			[DllImport("kernel32.dll")]
			public static extern int GetThreadPriority(IntPtr hObject);
		}
	}
}
