/*
 * Declares the user32 call that brings a window, given its handle, to the foreground.
 */
using System;
using System.Runtime.InteropServices;

namespace MelmeTor.Os
{
	public static class NativeMethods
	{
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetForegroundWindow(IntPtr hWnd);
	}
}
