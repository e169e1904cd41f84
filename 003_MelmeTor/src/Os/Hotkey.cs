using System;
using System.Collections.Generic;

namespace MelmeTor.Os
{
	/// <summary>
	/// A key with its modifiers. Two hotkeys are equal when key and modifiers are equal, so
	/// handlers registered with separately created but identical hotkeys share one registration.
	/// </summary>
	public sealed class Hotkey : IEquatable<Hotkey>
	{
		public Hotkey(Modifiers modifiers, Keys key)
		{
			Modifiers = modifiers;
			Key = key;
		}

		public Modifiers Modifiers { get; private set; }

		public Keys Key { get; private set; }

		public bool Equals(Hotkey other)
		{
			return !ReferenceEquals(other, null) && other.Key == Key && other.Modifiers == Modifiers;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Hotkey);
		}

		public override int GetHashCode()
		{
			return ((int)Modifiers << 16) ^ (int)Key;
		}

		public static bool operator ==(Hotkey a, Hotkey b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(Hotkey a, Hotkey b)
		{
			return !(a == b);
		}

		/// <summary>
		/// For example Control and Shift with F7 give "Ctrl+Shift+F7".
		/// </summary>
		public override string ToString()
		{
			var parts = new List<string>();
			if ((Modifiers & Modifiers.Control) != 0) parts.Add("Ctrl");
			if ((Modifiers & Modifiers.Alt) != 0) parts.Add("Alt");
			if ((Modifiers & Modifiers.Shift) != 0) parts.Add("Shift");
			if ((Modifiers & Modifiers.Win) != 0) parts.Add("Win");
			parts.Add(Key.ToString());
			return string.Join("+", parts);
		}
	}
}
