using System.Linq;
using System.Text.RegularExpressions;
using CalvaTia.Common.Interfaces;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Text;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Finds hyphenated or split compound words in shape text and maps between join characters and
    /// link values.
    /// </summary>
    public static class HyphenationExtensions
    {
        private static readonly Regex urlLowlevelRegExp
            = new Regex(@"\b((https?|ftp|file)://[-a-zA-Z0-9+&@#/%?=~_|!:,.;]*[-a-zA-Z0-9+&@#/%=~_|]>?)\b");
        private static readonly Regex mailDomainLowlevelRegExp
            = new Regex(@"(?<=(^|\s)[a-zA-Z0-9-_.%+]+@.*)(@(?=[-a-zA-Z0-9%_+~#?&/=]{1,256}\.[a-z]{2,6}($|\s)))");

        public static TextRun FindHyphenatedWordAt(
            this IShape shape, int offset, string[][] hyphenatedWords)
        {
            foreach (var hypWord in hyphenatedWords)
            {
                Range<int> match = FindMatch(shape.TextFrame.Text, offset, hypWord);
                // A match that crosses a text line, or lies inside a web or mail address, is
                // skipped and the next word form is tried.
                if (match != null &&
                    !shape.TextFrame.TextLines.Any(item => item.Range.Intersects(match)) &&
                    !match.IsUrlPart(shape.TextFrame.Text) && !match.IsMailDomainPart(shape.TextFrame.Text))
                {
                    var tmpHyp = new Hyphenation(
                        shape.TextFrame.Text.Substring(match.Start, match.Length), hypWord);
                    return new TextRun(null, shape.TextFrame, match, tmpHyp);
                }
            }
            return null;
        }

        public static Range<int> FindMatch(string text, int offset, string[] hyphenatedParts)
        {
            Range<int> match = null;
            bool matchFound = true;
            var hypWords = hyphenatedParts.ToEnumerable<string>(false).GetEnumerator();
            hypWords.MoveNext();
            var matchOffset = offset;
            int hypOffset = 0;

            // Each text character is compared case-insensitively with the current fragment, and
            // the fragments are walked in order until the whole word matches or a character
            // differs.
            for (; matchOffset < text.Length & matchFound; matchOffset++)
            {
                char charText = text[matchOffset];
                char? charTextNext
                    = text.CharAt(matchOffset + 1);
                char charPart = hypWords.Current[hypOffset];

                // A separator directly followed by another separator is compared like a letter; a
                // single separator between fragments is skipped.
                if (!charText.IsSeparator() || (charTextNext != null && charTextNext.Value.IsSeparator()))
                {
                    if (char.ToUpperInvariant(charText) != char.ToUpperInvariant(charPart))
                    {
                        matchFound = false;
                    }
                    else if (!charText.IsSeparator() && (hypOffset == hypWords.Current.Length - 1))
                    {
                        if (!hypWords.MoveNext())
                        {
                            // The match is kept only when the word ends at the text end or a word
                            // separator, so a longer word with the same start is not taken.
                            if (!charTextNext.HasValue || charTextNext.Value.IsWordSeparator())
                                match = Range<int>.CreateStartEnd(offset, matchOffset + 1);
                            matchFound = false;
                        }
                        else
                        {
                            hypOffset = 0;
                        }
                    }
                    else
                    {
                        hypOffset++;
                    }
                }
                else if (charText.IsSeparator()
                    && (hypOffset != 0))
                {
                    matchFound = false;
                }
            }
            return match;
        }

        public static bool IsSeparator(this char c) { return c == '-' || c == ' '; }

        public static HyphenationLink CharToHyphenationLink(this char ch)
        {
            switch (ch)
            {
                case ' ': return HyphenationLink.WhiteSpace;
                case '-': return HyphenationLink.Hyphen;
                default: return HyphenationLink.None;
            }
        }

        public static string HyphenationLinkToString(this HyphenationLink link)
        {
            switch (link)
            {
                case HyphenationLink.None: return string.Empty;
                case HyphenationLink.WhiteSpace: return " ";
                case HyphenationLink.Hyphen: return "-";
                default: return string.Empty;
            }
        }

        public static bool IsUrlPart(this Range<int> range, string text)
        {
            // The test is run on the whole whitespace-bounded token around the range, not on the
            // range alone.
            int startOffset = FindLowlevelStart(text, range.Start) + 1;
            int endOffset = FindLowlevelEnd(text, range.End);
            string testText = text.Substring(startOffset, endOffset - startOffset);
            return urlLowlevelRegExp.Match(testText).Success;
        }

        public static bool IsMailDomainPart(this Range<int> range, string text)
        {
            int startOffset = FindLowlevelStart(text, range.Start) + 1;
            int endOffset = FindLowlevelEnd(text, range.End);
            string testText = text.Substring(startOffset, endOffset - startOffset);
            return mailDomainLowlevelRegExp.Match(testText).Success;
        }

        private static int FindLowlevelStart(string text, int start)
        {
            int offset = start;
            do
            {
                offset--;
            }
            while (offset >= 0 && !char.IsWhiteSpace(text[offset]));
            return offset;
        }

        private static int FindLowlevelEnd(string text, int end)
        {
            int offset = end - 1;
            do
            {
                offset++;
            }
            while (offset < text.Length && !char.IsWhiteSpace(text[offset]));
            return offset;
        }
    }
}
