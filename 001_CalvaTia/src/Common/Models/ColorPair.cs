/*
 * Pairs a foreground Color with a background Color and compares and hashes pairs on both. The
 * nested ForegroundComparer instead matches pairs on the foreground alone. That comparer takes
 * plain objects, so it can be used on collections typed as object.
 */
using System;
using MelmeTor;
using MelmeTor.Patterns;
using System.Collections.Generic;
using CalvaTia;


namespace CalvaTia.Common.Models
{
	public class ColorPair : IEquatable<ColorPair>
	{
        private Color foreground;
        private Color background;
		
		public ColorPair()
		{
		}
		public ColorPair(Color foreground, Color background)
		{
			Foreground = foreground;
			Background = background;
		}
		
		
		public Color Foreground {
			get { return foreground; }
			set { foreground = value; }
		}
		public Color Background {
			get { return background; }
			set { background = value; }
		}
		
		
		public class ForegroundComparer : Singleton<ForegroundComparer>, IEqualityComparer<Object>
		{
			public bool Equals(Object x, Object y)
			{
				// Anything that is not a ColorPair, null included, is unequal to everything, even
				// to itself.
				if (x as ColorPair == null || y as ColorPair == null) {
					return false;
				}
				return MelmeTor.Utils.AreEqual((x as ColorPair).Foreground, (y as ColorPair).Foreground);
			}
			public int GetHashCode(Object obj)
			{
				// Objects that are not pairs all hash to 0, which stays consistent because they
				// never compare equal.
				if (obj as ColorPair == null) {
					return 0;
				}
				return MelmeTor.Utils.SafeGetHashCode((obj as ColorPair).Foreground);
			}
		}
		
		
		public override bool Equals(Object other)
		{
			return Equals(other as ColorPair);
		}
		public bool Equals(ColorPair other)
		{
			return MelmeTor.Utils.IsNotNull(other) &&
				MelmeTor.Utils.AreEqual(Foreground, other.Foreground) &&
				MelmeTor.Utils.AreEqual(Background, other.Background);
		}
		
		/// <summary>
		/// XOR makes swapped pairs hash alike, and any pair whose two colors are equal hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			return MelmeTor.Utils.SafeGetHashCode(Foreground) ^
				MelmeTor.Utils.SafeGetHashCode(Background);
		}
	}
}
