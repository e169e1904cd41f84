/*
 * Tells whether a text ends in an abbreviation, either one from a fixed list or a single letter
 * followed by a dot. PunctuationExtensions uses this to keep an abbreviation's dot from counting
 * as closing punctuation.
 */
using System;
using System.Linq;

namespace MelmeTor.Text
{
    public static class AbbreviationExtensions
    {
        #region Constants

        private static readonly string[] ABBREVIATIONS = {
                                                             "Incorpotated", "Dr.", "Mr.", "Mrs.", "Ms.", "etc.", "e.g.",
                                                             "i.e.",
                                                             "u.k."
                                                         };
        #endregion
        #region Public Methods

        public static bool EndsWithAbbreviation(this String text)
        {
            return text.EndsWithAbbreviationPredefined() || text.EndsWithAbbrevationSingleLetter();
        }

        public static bool EndsWithAbbrevationSingleLetter(this String text)
        {
            bool result = false;

            if (text.Length > 2)
            {
                // Requires a dot, a letter before it, and a dot or space before that: "U.S." and
                // "see A." match, "A." alone is too short, and "ab." fails.
                result |= '.' == text[text.Length - 1] && char.IsLetter(text[text.Length - 2]) && ('.' == text[text.Length - 3] || ' ' == text[text.Length - 3]);
            }

            return result;
        }

        public static bool EndsWithAbbreviationPredefined(this String text)
        {
            // string.EndsWith here is culture-sensitive and case-sensitive, so "E.g." does not
            // match.
            return ABBREVIATIONS.Any(x => text.EndsWith(x));
        }

        #endregion
    }
}
