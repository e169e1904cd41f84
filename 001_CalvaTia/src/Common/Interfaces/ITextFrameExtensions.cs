using System;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Text;

namespace CalvaTia.Common.Interfaces
{
	public static class ITextFrameExtensions
	{
		/// <summary>
		/// Checks if TextFrame owns TextRun, e.g. does the <see cref="textRun"/> have a ponter to <see cref="tf"/> as its TextFrame property?
		/// </summary>
		public static bool OwnsTextRun ( this ITextFrame tf, TextRun textRun )
		{
			// A run counts as owned if it appears by reference among runs, paragraphs or lines.
			return tf.TextRuns.ContainsRef( textRun ) || tf.Paragraphs.ContainsRef( textRun ) || tf.TextLines.ContainsRef( textRun );
		}

		/// <summary>
		/// Set the font name and font size to a range.
		/// </summary>
		public static void SetFontNameAndSize ( this ITextFrame tf, Range<int> range, FontFormat fontformat )
		{
			// Name is set before size over the same range.
			tf.SetFontName( range, fontformat.Name );
			tf.SetFontSize( range, fontformat.Size );
		}
	}
}
