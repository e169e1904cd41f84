/*
 * Checks a text run for a footnote under a font-size limit, and returns the footnote's text runs.
 */
using System.Collections.Generic;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Processors
{
	public interface IFootnoteFinder
	{
		bool HasFootnote(TextRun textRun, float maxFontSize);
		IEnumerable<TextRun> FootnoteTextRuns(TextRun textRun);
	}
}
