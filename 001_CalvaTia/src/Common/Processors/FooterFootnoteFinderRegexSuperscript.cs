/*
 * Accepts a regex footnote match only when its run is superscript, starts the frame text or
 * follows whitespace, and is followed by content.
 */
using System;
using System.Text.RegularExpressions;
using CalvaTia.Common.Models;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Processors
{
    public class FooterFootnoteFinderRegexSuperscript : FooterFootnoteFinderRegex
    {
        public FooterFootnoteFinderRegexSuperscript(string regex)
            : base(regex, false)
        {
        }

        protected override bool AdditionalCondition(TextRun textRun, Match match)
        {
            if (textRun.DataC<FontFormat>().SubSuperscript == SubSuperscript.Superscript)
            {
                // The match offset is added to the run's start to find the character just before
                // the match in the frame text; a negative index means the match begins the text.
                if (textRun.Range.Start + match.Index - 1 < 0
                    || textRun.TextFrame.Text[textRun.Range.Start + match.Index - 1].IsWhitespace())
                {
                    return IsFollowedByContent(textRun, match);
                }
            }

            return false;
        }
    }
}
