/*
 * Classifies how a text ends, and adds or removes the final dot to reach a wanted Punctuation.
 * ToPunctuation looks at the last non-whitespace character and lowers Punctuated to Mixed when the
 * dot belongs to an abbreviation. ToPunctuationAction compares that result with the wanted value,
 * ToPunctuationActionIndex turns the action into a position, and FromPunctuation applies it.
 * Trailing whitespace is kept in every case.
 */
using System;
using System.Linq;

using MelmeTor.Extensions;

namespace MelmeTor.Text
{
    public static class PunctuationExtensions
    {
        #region Constants

        /// <summary>
        /// A text ending in a NEUTRAL character is Mixed, neither punctuated nor unpunctuated; one
        /// ending in a PUNCTUATION character is Punctuated.
        /// </summary>
        public static char[] NEUTRAL = { ':', '?', '!', ')', StringExtensions.ELLIPSIS };
        public static char[] PUNCTUATION = { '.', ',', ';' };

        #endregion
        #region Public Methods

        public static Punctuation ToPunctuation(this String text)
        {
            Punctuation punctuation = Punctuation.None;

            // Null and empty give None, while text made only of whitespace gives Mixed.
            if (false == String.IsNullOrEmpty(text))
            {
                int idx = text.IndexOfLastNonWhitespace();

                if (idx >= 0)
                {
                    punctuation = text[idx].ToPunctuation();

                    // The text is cut after its last non-whitespace character first, so "Dr.  "
                    // counts as ending in the abbreviation and is Mixed.
                    if (punctuation == Punctuation.Punctuated && EndsWithAbbreviation(text, idx))
                    {
                        punctuation = Punctuation.Mixed;
                    }
                }
                else
                {
                    punctuation = Punctuation.Mixed;
                }
            }

            return punctuation;
        }

        public static Punctuation ToPunctuation(this Char c)
        {
            if (PUNCTUATION.Contains(c))
            {
                return Punctuation.Punctuated;
            }
            if (NEUTRAL.Contains(c))
            {
                return Punctuation.Mixed;
            }
            return Punctuation.None;
        }

        public static bool EndsWithAbbreviation(string text, int index)
        {
            return text.Substring(0, index + 1).EndsWithAbbreviation();
        }

        public enum Action
        {
            None,
            InsertDot,
            RemoveDot
        }

        public static Action ToPunctuationAction(this String text, Punctuation punctuation)
        {
            Action action = Action.None;

            // Mixed text never changes; only None-to-Punctuated and Punctuated-to-None lead to an
            // action.
            Punctuation textPunctuation = text.ToPunctuation();

            // The text cannot be empty
            if (text.IndexOfLastNonWhitespace() >= 0)
            {
                // If the punctuation is punctuated
                // and the textPunctuation has no punctuation
                // the dot has to be inserted

                if (textPunctuation == Punctuation.None && punctuation == Punctuation.Punctuated)
                {
                    action = Action.InsertDot;
                }

                // If the punctuation has no punctuation
                // and the textPunctuation is punctuated
                // the last dot has to be removed
                if (textPunctuation == Punctuation.Punctuated && punctuation == Punctuation.None)
                {
                    action = Action.RemoveDot;
                }
            }

            return action;
        }

        public static int ToPunctuationActionIndex(this String text, Punctuation punctuation)
        {
            Action action = text.ToPunctuationAction(punctuation);

            int index = text.IndexOfLastNonWhitespace();

            // For "Hi  " wanting Punctuated, the last non-whitespace index is 1, so the dot goes
            // in at 2, before the spaces. For RemoveDot the index stays on that last character.
            if (action == Action.InsertDot)
            {
                index++;
            }
            else if (action == Action.None)
            {
                // -1 marks that there is nothing to do.
                index = -1;
            }

            return index;
        }

        public static String FromPunctuation(this String text, Punctuation punctuation)
        {
            String result;
            Action action = text.ToPunctuationAction(punctuation);
            // Both helpers reclassify the same text, so the action and the index always agree.
            int index = text.ToPunctuationActionIndex(punctuation);
            switch (action)
            {
                case Action.InsertDot:
                    result = text.Insert(index, ".");
                    break;
                case Action.RemoveDot:
                    // RemoveDot deletes whichever PUNCTUATION character ends the text, so "a,"
                    // with None wanted becomes "a".
                    result = text.Remove(index, 1);
                    break;
                default:
                    result = text;
                    break;
            }

            return result;
        }

        public static int IndexOfLastNonWhitespace(this String text)
        {
            int idx = text.Length - 1;

            // Returns -1 for empty or all-whitespace text.
            while (idx >= 0 && char.IsWhiteSpace(text[idx]))
            {
                idx--;
            }

            return idx;
        }

        #endregion
    }

}
