using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CalvaTia.Common.Models;
using MelmeTor.Extensions;
using MelmeTor.Text;
using Microsoft.Office.Core;

namespace CalvaTia.Common.Processors
{
    /// <summary>
    /// A finder whose footnote marks are the matches of a regular expression; group 1 of the
    /// expression captures the footnote's number.
    /// </summary>
    public abstract partial class FootnoteFinderRegexBase
    {
        protected FootnoteFinderRegexBase(string regex, bool ignoreCase)
        {
            Regex = new Regex(regex, ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
        }

        protected Regex Regex { get; private set; }

        public abstract bool HasFootnote(TextRun textRun, float maxFontSize);

        public IEnumerable<TextRun> FootnoteTextRuns(TextRun textRun)
        {
            return Process(textRun);
        }

        /// <summary>
        /// Checked for each match before it is reported; every match counts unless a subclass says otherwise.
        /// </summary>
        protected virtual bool AdditionalCondition(TextRun textRun, Match match)
        {
            return true;
        }

        /// <summary>
        /// Whether the footnotes found are footer footnotes (true) or references in the slide text (false).
        /// </summary>
        protected virtual bool ReferenceType()
        {
            return false;
        }

        protected virtual bool IsReliable
        {
            get { return true; }
        }

        /// <summary>
        /// True when the match is followed by some non-blank text on the same line of the frame.
        /// </summary>
        protected static bool IsFollowedByContent(TextRun textRun, Match match)
        {
            var text = textRun.TextFrame.Text;
            for (var i = textRun.Range.Start + match.Index + match.Length; i < text.Length && !FootnoteUtils.IsLineBreak(text[i]); i++)
            {
                if (!char.IsWhiteSpace(text[i]))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Finds footer footnotes: small text runs that begin with a footnote mark.
    /// </summary>
    public class FooterFootnoteFinderRegex : FootnoteFinderRegexBase
    {
        public FooterFootnoteFinderRegex(string regex, bool ignoreCase)
            : base(regex, ignoreCase)
        {
        }

        public override bool HasFootnote(TextRun textRun, float maxFontSize)
        {
            return textRun.DataC<FontFormat>().Size <= maxFontSize && Process(textRun).Any();
        }

        protected override bool ReferenceType()
        {
            return true;
        }
    }

    public partial class FooterFootnoteFinderBulletNumbered
    {
        /// <summary>
        /// A small run of a numbered paragraph is a footer footnote whose number is the bullet number.
        /// </summary>
        public bool HasFootnote(TextRun textRun, float maxFontSize)
        {
            var format = textRun.DataC<FontFormat>();
            return format.Size <= maxFontSize && format.BulletFormat != null && format.BulletFormat.Type == MsoBulletType.msoBulletNumbered;
        }

        public IEnumerable<TextRun> FootnoteTextRuns(TextRun textRun)
        {
            return Process(textRun);
        }
    }

    public partial class SlideFootnoteFinderChar
    {
        private Footnote FootnoteFormat
        {
            get { return new Footnote(Value.ToString(), IsFooter); }
        }
    }

    public partial class ParserHyphenation
    {
        /// <summary>
        /// Skips the rest of the word at start and the separators after it; returns the index of the next word.
        /// </summary>
        private static int IndexOfNextWordInText(int start, string text)
        {
            int index = start;
            for (; index < text.Length && !text[index].IsWordSeparator(); index++) ;
            for (; index < text.Length && text[index].IsWordSeparator(); index++) ;
            return index;
        }
    }

    public static class FootnoteUtils
    {
        private static readonly string[] Units = { "m", "cm", "mm", "km", "dm", "ft", "in", "yd", "mi" };

        public static bool IsLineBreak(char c)
        {
            return c == '\r' || c == '\n' || c == '\v' || c == '\u2028' || c == '\u2029';
        }

        /// <summary>
        /// True when only blanks stand between the previous line break (or the text's start) and the range.
        /// </summary>
        public static bool HasLineBreakBeforeIndex(string text, MelmeTor.Math.Range<int> range)
        {
            var index = range.Start - 1;
            for (; index >= 0 && (text[index] == ' ' || text[index] == '\t'); index--) ;
            return index < 0 || IsLineBreak(text[index]);
        }

        /// <summary>
        /// True when the word right before index is a unit of length (m², cm³...), so the mark is an exponent.
        /// </summary>
        public static bool HasUnitBeforeIndex(string text, int index)
        {
            var start = index;
            for (; start > 0 && char.IsLetter(text[start - 1]); start--) ;
            var word = text.Substring(start, index - start);
            return Units.Contains(word);
        }
    }
}
