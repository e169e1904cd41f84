using System;

namespace MelmeTor.Os
{
	/// <summary>
	/// Modifier keys of a hotkey; any combination may be set.
	/// </summary>
	[Flags]
	public enum Modifiers
	{
		None = 0,
		NONE = None,
		Alt = 1,
		Control = 2,
		Ctrl = Control,
		Shift = 4,
		Win = 8,
		Windows = Win
	}
}
