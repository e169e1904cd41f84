using CalvaTia.Common.Interfaces;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Models
{
	public partial class TextRun
	{
		/// <summary>
		/// A run that carries no data, only its place in the frame.
		/// </summary>
		public TextRun(Container container, ITextFrame textFrame, Range<int> range)
			: this(container, textFrame, range, null)
		{
		}

		/// <summary>
		/// Index of the run's first character in the frame's text.
		/// </summary>
		public int FirstCharIndex
		{
			get { return this.Range.Start; }
		}
	}
}
