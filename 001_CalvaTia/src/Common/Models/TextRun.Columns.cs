using System;
using System.Linq;

namespace CalvaTia.Common.Models
{
	public partial class TextRun
	{
		/// <summary>
		/// The run's data seen as a T: the data itself when it is a T, else a T made by T's
		/// constructor that takes the data; default when there is neither.
		/// </summary>
		public T ColumnD<T>()
		{
			if (this.Data is T)
				return (T)this.Data;
			if (this.Data != null && typeof(T).GetConstructor(new[] { this.Data.GetType() }) != null)
				return (T)Activator.CreateInstance(typeof(T), this.Data);
			return default(T);
		}

		/// <summary>
		/// The paragraph this run hangs from in the frame's outline: the nearest paragraph before
		/// it with a lower indent level; null at the top level.
		/// </summary>
		public TextRun Origin
		{
			get
			{
				if (this.TextFrame == null)
					return null;
				var level = this.IndentLevel();
				return this.TextFrame.Paragraphs.Where(p => p.Range.Start < this.Range.Start).LastOrDefault(p => p.IndentLevel() < level);
			}
		}

		/// <summary>
		/// Position among the paragraphs that hang from the same origin at the same level; 0 for
		/// the first.
		/// </summary>
		public int SeqNr
		{
			get
			{
				if (this.TextFrame == null)
					return 0;
				var level = this.IndentLevel();
				var origin = this.Origin;
				var from = origin == null ? -1 : origin.Range.Start;
				return this.TextFrame.Paragraphs.Count(p => p.Range.Start > from && p.Range.Start < this.Range.Start && p.IndentLevel() == level);
			}
		}

		private int IndentLevel()
		{
			var format = this.Data as FontFormat;
			return format == null ? 0 : format.Indent;
		}
	}
}
