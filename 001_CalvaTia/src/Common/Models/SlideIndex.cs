/*
 * Identifies a slide-level target by its parent kind and an integer position, with value equality
 * so instances can be compared or used as dictionary keys. The factory methods fix the kind. Two
 * shared sentinels with kind None mark an empty index (-1) and a mixed selection (-2).
 */
using System;
using MelmeTor;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models
{
	public partial class SlideIndex : IEquatable<SlideIndex>
	{
		private ParentType _type;
		private int _index;

		/// <summary>
		/// The setters are private, so Type and Index cannot change after construction and the hash
		/// of an instance stays stable.
		/// </summary>
		public SlideIndex (ParentType type, int index)
		{
			this.Type  = type;
			this.Index = index;
		}
		
		// empty slide index
		public static readonly SlideIndex INVALID = new SlideIndex(ParentType.None, -1);

		// multiple choice
		public static readonly SlideIndex MIXED   = new SlideIndex(ParentType.None, -2);

		public ParentType Type { get { return _type; } private set { _type = value; } }

		public int Index { get { return _index; } private set { _index = value; } }

		// implement IEquatable<SlideIndex>
		#region IEquatable<SlideIndex>
		public bool Equals (SlideIndex other)
		{
			// A null argument gives false. Both fields must match, so CreateMaster() and INVALID
			// both have Index -1 but are unequal because their Type differs.
			return Utils.IsNotNull(other) &&
				Type.Equals(other.Type) &&
				Index.Equals(other.Index);
		}
		#endregion

		// override object.Equals
		public override bool Equals (object obj)
		{
			return this.Equals(obj as SlideIndex);
		}

		// override object.GetHashCode
		public override int GetHashCode ()
		{
			// Equal instances have equal fields and therefore equal hashes.
			return Type.GetHashCode() ^ Index.GetHashCode();
		}

		public override string ToString ()
		{
			return string.Format("[SlideIndex: Type={0}, Index={1}]", Type, Index);
		}

		public static SlideIndex CreateSlide(int index)
		{
			return new SlideIndex(ParentType.Slide, index);
		}

		public static SlideIndex CreateLayout(int index)
		{
			return new SlideIndex(ParentType.Layout, index);
		}

		/// <summary>
		/// A master has no position, so its index is always -1.
		/// </summary>
		public static SlideIndex CreateMaster()
		{
			return new SlideIndex(ParentType.Master, -1);
		}
	}
}
