/*
 * Turns the lengths of a word's fragments into character offsets within a run's text, where
 * fragments may be separated by single characters.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Models
{
    public class HyphenationIndexHelper
    {
        private int[] fragmentLengths;

        public HyphenationIndexHelper(IEnumerable<string> hyphenatedWord)
        {
            this.FragmentLengths = !hyphenatedWord.IsNullOrEmpty()
                ? hyphenatedWord.Select(item => item.Length).ToArray()
                : new int[] { };
        }

        /// <summary>
        /// Skips at most one separator before each of fragments 0..n, adds each fragment's length,
        /// and returns the offset just past fragment n. For lengths {3,4} and "abc defg" with the
        /// space a separator, n = 0 gives 3 and n = 1 gives 8.
        /// </summary>
        public int IndexOfNthSeparator(string text, int n)
        {
            int offset = 0;
            foreach (var i in Enumerable.Range(0, n + 1))
            {
                if (text[offset].IsSeparator()) offset++;
                offset += this.FragmentLengths[i];
            }
            return offset;
        }

        /// <summary>
        /// Fragment 0 starts at 0. Later fragments start at the end of the previous fragment, plus
        /// one when the character there maps to a link other than None.
        /// </summary>
        public int IndexOfNthFragment(string text, int n)
        {
            int prevSepOffset = 0;
            if (n > 0)
            {
                prevSepOffset = IndexOfNthSeparator(text, n - 1);
                if (text[prevSepOffset].CharToHyphenationLink() != HyphenationLink.None)
                    prevSepOffset++;
            }
            return prevSepOffset;
        }

        /// <summary>
        /// Index in the joined fragments at which fragment n starts.
        /// </summary>
        public int GetTextIndex(int n)
        {
            return this.FragmentLengths.Take(n).Sum();
        }

        public int[] FragmentLengths
        {
            get { return this.fragmentLengths; }
            private set { this.fragmentLengths = value; }
        }
    }
}
