/*
 * Accepts a superscript slide run only when the regex matches its entire trimmed text, and reports
 * itself as unreliable through IsReliable.
 */
namespace CalvaTia.Common.Processors {
	using System;
	using System.Text.RegularExpressions;

	using CalvaTia.Common.Models;

	/// <seealso cref="CalvaTia.Common.Processors.FootnoteFinderRegexBase" />
	public class SlideFootnoteFinderRegexSingle : FootnoteFinderRegexBase {
		public SlideFootnoteFinderRegexSingle(string regex) : base(regex, false) { }

		public override bool HasFootnote(TextRun textRun, float maxFontSize) {
			var runText = textRun.Text.Trim();
			var match = Regex.Match(runText);
			// Index 0 plus full length means a whole-text match: with pattern \d+, trimmed "12"
			// passes but "12a" fails.
			return textRun.DataC<FontFormat>().SubSuperscript == SubSuperscript.Superscript
				&& match.Success
				&& match.Index == 0
				&& match.Length == runText.Length;
		}

		protected override bool IsReliable {
			get {
				return false;
			}
		}
	}
}
