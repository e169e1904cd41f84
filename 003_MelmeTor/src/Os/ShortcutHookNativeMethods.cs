using System;
using System.Runtime.InteropServices;

namespace MelmeTor.Os
{
	/// <summary>
	/// Native calls of ShortcutHook: installing, chaining and removing a thread keyboard hook.
	/// </summary>
	internal static class ShortcutHookNativeMethods
	{
		/// <summary>SetWindowsHookEx: installs the hook and returns its handle.</summary>
		[DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", SetLastError = true)]
		internal static extern IntPtr SetWindowsHookEx(int idHook, ShortcutHook.LowLevelKeyboardProc lpfn, IntPtr hMod, uint dwThreadId);

		/// <summary>UnhookWindowsHookEx.</summary>
		[DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		internal static extern bool UnhookWindowsHookEx(IntPtr hhk);

		/// <summary>CallNextHookEx: passes the event on to the next hook.</summary>
		[DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
		internal static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		/// <summary>GetCurrentThreadId: the hook watches the calling thread only.</summary>
		[DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
		internal static extern uint GetCurrentThreadId();
	}
}
