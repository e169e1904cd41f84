/*
 * A TextRun marks a span of a text frame's text as a start and length range, with an optional
 * attached data object, and reads its text, rectangle and line index from that frame each time
 * they are asked for. UpdateAfterReplace moves or resizes the range after an edit in the frame and
 * returns an undoable action that it has already applied. Equality and hashing combine the frame,
 * the range and the data.
 */
using System;
using System.Linq;
using System.Text;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Undo;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Models
{
	public partial class TextRun : TreeNode, IEquatable<TextRun>, IMatchable
	{
		private ITextFrame textFrame;
		private Range<int> range;
		private object data;

		public TextRun(Container container, ITextFrame textFrame, Range<int> range, object data)
			: base(container)
		{
			this.TextFrame = textFrame;
			this.Range = range;
			this.Data = data;
		}

		public virtual ITextFrame TextFrame
		{   
			get { return this.textFrame; }   
			set { this.textFrame = value; }   
		}

		public virtual Range<int> Range
		{   
			get { return this.range; }   
			set { this.range = value; }   
		}

		public virtual object Data
		{   
			get { return this.data; }   
			set { this.data = value; }   
		}

		public Common.Models.TextRun Clone()
		{
			return new TextRun(this.Container, this.TextFrame, this.Range, this.Data);
		}

		public Common.Models.TextRun SubTextRun(Range<int> range)
		{
			return new TextRun(this.Container, this.TextFrame, range, this.Data);
		}

		public Common.Models.TextRun TrimEnd()
		{
			// Each pass builds a new run one character shorter until the text is empty or ends in
			// non-whitespace; with no trailing whitespace this same instance is returned.
			Common.Models.TextRun run = this;
			while (run.Text.Length > 0 && run.Text.Last().IsWhitespace())
			{
				run = run.SubTextRun(new Range<int>(run.Range.Start, run.Range.Length - 1));
			}
			return run;
		}

		public RectF Rect
		{
			get
			{
				return this.TextFrame.TextRunRect(this);
			}
		}

		public string Text
		{
			get
			{
				return this.TextFrame.Text.Substring(this.Range.Start, this.Range.Length);
			}
		}

		public int LineIndex
		{
			get
			{
				// The first line whose range contains this run's start position gives the index.
				return this.TextFrame.TextLines.IndexOf((Common.Models.TextRun line) => line.Range.Contains(this.Range.Start));
			}
		}

		public T DataC<T>()
		{
			// A Data value of another type throws InvalidCastException.
			return (T)this.Data;
		}

		public override void Activate()
		{
			this.TextFrame.Shape.Activate();
		}

		public override string ToString()
		{
			// A converter takes precedence, then the data object, and only then the raw substring.
			if (this.ToTextConverter != null)
				return this.ToTextConverter.Convert(this).ToString();
			if (this.Data != null)
				return this.Data.ToString();
			return this.Text;
		}

		public bool IsMatching(TreeNode other)
		{
			var otherRun = other as TextRun;
			if (otherRun == null) return false;
			// The shapes must match, and then either an equal start or an equal length is enough.
			return this.TextFrame.Shape.IsMatching(otherRun.TextFrame.Shape as TreeNode) && (this.Range.Start == otherRun.Range.Start || this.Range.Length == otherRun.Range.Length);
		}

		public CallbackAction UpdateAfterReplace(Range<int> rp, int newLen)
		{
			CallbackAction action = null;
			if (this.Range.End > rp.Start || this.Range.End == rp.Start && this.Range.End == this.TextFrame.Text.Length)
			{
				Range<int> oldRange = this.Range;
				Common.Models.TextRun run = this;
				Range<int> newRange;
				if (this.Range.Start > rp.Start)
				{
					// A run after the edit start moves by the size change and loses the overlapped
					// part. For example, run 6 length 5 with edit 4 length 4 replaced by 1
					// character: overlap 2, start 6+1-4+2=5, length 3.
					newRange = new Range<int>(this.Range.Start + newLen - rp.Length + Range<int>.IntersectionLength(this.Range, rp), this.Range.Length - Range<int>.IntersectionLength(this.Range, rp));
				}
				else
				{
					// Otherwise the start stays and the end becomes the edit start plus the new
					// length plus any tail beyond the edit. For example, run 2–10 with edit 4–7
					// and new length 5 ends at 4+5+3=12.
					newRange = Range<int>.CreateStartEnd(this.Range.Start, rp.Start + newLen + Math.Max(0, this.Range.End - rp.End));
				}
				// Both closures capture the computed ranges, so undo restores the exact old range.
				action = new CallbackAction(() => run.Range = newRange, () => run.Range = oldRange);
			}
			// A null return means this run was left untouched.
			if (action != null)
			{
				action.Do();
			}
			return action;
		}

		public override bool Equals(Object other)
		{
			return this.Equals(other as Common.Models.TextRun);
		}

		public override int GetHashCode()
		{
			int hash = 0;
			if (this.TextFrame.IsNotNull())
			{
				hash ^= this.TextFrame.GetHashCode();
			}
			if (this.Range.IsNotNull())
			{
				hash ^= this.Range.GetHashCode();
			}
			if (this.Data.IsNotNull())
			{
				hash ^= this.Data.GetHashCode();
			}
			return hash;
		}

		public bool Equals(Common.Models.TextRun other)
		{
			// A null other gives false.
			return other.IsNotNull() && this.TextFrame.AreEqual(other.TextFrame) && this.Range.AreEqual(other.Range) && this.Data.AreEqual(other.Data);
		}
	}
}
