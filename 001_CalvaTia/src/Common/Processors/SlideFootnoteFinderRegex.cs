/*
 * Decides whether a slide text run is a footnote marker, using the pattern given to the base
 * constructor.
 */
namespace CalvaTia.Common.Processors {
	using System;

	using CalvaTia.Common.Models;

	/// <seealso cref="CalvaTia.Common.Processors.FootnoteFinderRegexBase" />
	public class SlideFootnoteFinderRegex : FootnoteFinderRegexBase {
		public SlideFootnoteFinderRegex(string regex) : base(regex, false) { }

		public override bool HasFootnote(TextRun textRun, float maxFontSize) {
			// The conditions short-circuit, so the regex is tried only on superscript runs past
			// the frame's start.
			return textRun.Range.Start > 0
				&& !FootnoteUtils.HasLineBreakBeforeIndex(textRun.TextFrame.Text, textRun.Range)
				&& textRun.DataC<FontFormat>().SubSuperscript == SubSuperscript.Superscript
				&& Regex.Match(textRun.Text.Trim()).Success;
		}
	}
}
