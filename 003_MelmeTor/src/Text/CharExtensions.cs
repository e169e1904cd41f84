/*
 * Character tests used by the text helpers: apostrophe look-alikes, hyphens, line breaks and
 * sentence delimiters, plus constants for the non-breaking space and the box-drawing vertical
 * line.
 */
using System;

using MelmeTor.Extensions;

namespace MelmeTor.Text
{
    public static class CharExtensions
    {
        #region Constants

        public const char NON_BREAKABLE_SPACE = (char)160;

        public const char VERTICAL_LINE = '\u2502';

        #endregion
        #region Public Methods

        public static bool IsApostrophe(this Char c)
        {
            switch (c)
            {
                // Besides the ASCII apostrophe, typographic single quotes, modifier letters, the
                // acute accent and the prime sign all count as apostrophes.
                case '\'':
                case '\u2018':
                case '\u2019':
                case '\u02BC':
                case '\u02BB':
                case '\u00B4':
                case '\u2032':
                case '\u02B9':
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsHyphen(this Char c)
        {
            // Only the ASCII hyphen-minus counts; the en dash and other Unicode hyphens do not.
            return c == '-';
        }

        public static bool IsLineBreak(this Char c)
        {
            // (char)11 is the vertical tab.
            return c == '\r' || c == '\n' || c == (char)11;
        }

        public static bool IsSentenceDelimiter(this Char c)
        {
            return ".!?".Contains(c);
        }

        #endregion
    }
}
