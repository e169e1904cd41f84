/*
 * Keeps an ordered list of TextRun objects that belong to one text frame. Add and AddRange point
 * each run at that frame. MoveAllFrom and ReplaceAllFrom move runs between collections and leave
 * the source empty, while UpdateFrom swaps the whole contents in bulk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Models {
	[Serializable]
	public class TextRangeAccessError : Exception {
		public TextRangeAccessError(String message) : base(message) { }
	}
	public class TextRuns : IEnumerable<TextRun> {
		private Common.Interfaces.ITextFrame _textFrame;
		private List<TextRun> _textRuns;

		public TextRuns(Common.Interfaces.ITextFrame textFrame) {
			ThrowUtils.ThrowIfArgNull(textFrame, "textFrame");

			TextFrame(textFrame);
			Items(new List<TextRun>());
		}

		public TextRuns(Common.Interfaces.ITextFrame textFrame, IEnumerable<TextRun> textRuns) : this(textFrame) {
			AddRange(textRuns);
		}

		public void Add(TextRun textRun) {
			// A null run throws InvalidOperationException rather than an argument exception.
			ThrowUtils.ThrowIfNull<InvalidOperationException>(textRun);

			textRun.TextFrame = TextFrame();
			Items().Add(textRun);
		}

		public void AddRange(IEnumerable<TextRun> textRuns) {
			foreach (var tr in textRuns)
				Add(tr);
		}

		public void Remove(TextRun textRun) {
			ThrowUtils.ThrowIfNull<InvalidOperationException>(textRun);
			Items().RemoveRef(textRun);
		}

		public void Clear() {
			// Iterates over a copy because Remove changes the list during the loop.
			foreach (var tr in Items().ToArray())
				Remove(tr);
		}

		public void MoveAllFrom(TextRuns other) {
			// The runs are copied out before other is cleared, because Clear empties the source.
			var rescucedTextRuns = other.ToArray();
			other.Clear();
			AddRange(rescucedTextRuns);
		}

		public void ReplaceAllFrom(TextRuns other) {
			// Calling this with itself as the argument leaves the collection empty, because Clear
			// runs before the copy is taken.
			Clear();
			MoveAllFrom(other);
		}

		public void UpdateFrom(IEnumerable<TextRun> newTrs) {
			// Bypasses Add, so no null check is made and each run's TextFrame is left as it was.
			Items().Clear();
			Items().AddRange(newTrs);
		}

		public IEnumerator<TextRun> GetEnumerator() {
			return Items().GetEnumerator();
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		private Common.Interfaces.ITextFrame TextFrame() { return _textFrame; }
		private void TextFrame(Common.Interfaces.ITextFrame value) { _textFrame = value; }

		private List<TextRun> Items() { return _textRuns; }
		private void Items(List<TextRun> value) { _textRuns = value; }
	}
}
