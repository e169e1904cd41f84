/*
 * Word represents one span of a source string: its Range (start and length), a Text copy of those
 * chars, and two position flags computed once when the word is built. Case conversions rewrite
 * Text while Range and the flags stay fixed. Word enumerates and indexes its Text as chars, so the
 * char-sequence extensions apply to it. Equality and hashing go through a replaceable Comparer;
 * the default compares text, range and both flags, and two alternatives ignore position or case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MelmeTor.Math;
using MelmeTor.Patterns;

namespace MelmeTor.Text
 {
    public class Word
        : IEnumerable
        , IEquatable<Word>
        , IEnumerable<char>
    {
        /// <summary>
        /// end is exclusive, so start 4 and end 9 give Range(4, 5).
        /// </summary>
        public Word(int start, int end, string sourceText) 
            : this(new Range<int>(start, end - start), sourceText)
        {
        }
        
        /// <summary>
        /// The flags are taken from sourceText at this point and are not recomputed when Text
        /// changes later.
        /// </summary>
        public Word(Range<int> range, string sourceText)
        {
            Range = range;
            Text = sourceText.Substring(Range.Start, Range.Length);

            IsFirstWordInSentence = sourceText.IsFirstWordInSentence(Range);
            IsFirstWordAfterLineBreak = sourceText.IsFirstWordAfterLineBreak(Range);
            Comparer = Singleton<Word.ComparerDefault>.Instance;
        }

        /// <summary>
        /// start and end are relative to src.Text, and the range is shifted by src.Range.Start so
        /// it stays absolute. For example, src at 10 with Text "well-known" and SubWord(5, 10)
        /// gives Range(15, 5) and Text "known". The flags are copied from the parent, not
        /// recomputed.
        /// </summary>
        private Word(int start, int end, Word src)
        {
            Range = new Range<int>(start + src.Range.Start, end - start);
            Text = src.Text.Substring(start, end - start);
            IsFirstWordInSentence = src.IsFirstWordInSentence;
            IsFirstWordAfterLineBreak = src.IsFirstWordAfterLineBreak;
            Comparer = Singleton<Word.ComparerDefault>.Instance;
        }

        public Word SubWord(int startIndex, int endIndex)
        {
            return new Word(startIndex, endIndex, this);
        }

        public bool IsFirstWordInSentence { get; private set; }
        public bool IsFirstWordAfterLineBreak { get; private set; }

        /// <summary>
        /// Internal code rewrites this in place; ReplaceInText assumes its length still equals
        /// Range.Length.
        /// </summary>
        public string Text { get; internal set; }
        public Range<int> Range { get; internal set; }
        public int FirstCharIndex { get { return Range.Start; } }

        public override bool Equals(object other)
        {
            return Equals(other as Word);
        }

        public bool Equals(Word other)
        {
            return Comparer.Equals(this, other);
        }

        public override int GetHashCode()
        {
            return Comparer.GetHashCode(this);
        }

        /// <summary>
        /// Equals and GetHashCode both read this, so swapping it while the word sits in a
        /// hash-based collection changes how that word is found.
        /// </summary>
        public IEqualityComparer<Word> Comparer { get; set; }

        public override string ToString()
        {
            return Text;
        }

        public IEnumerator<char> GetEnumerator()
        {
            return Text.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The index is relative to Text, not to the source string.
        /// </summary>
        public char this[int index]
        {
            get
            {
                return Text[index];
            }
        }

        #region Inner classes

        public class ComparerDefault
            : Singleton<Word.ComparerDefault>
            , IEqualityComparer<Word>
        {
            /// <summary>
            /// Two nulls are equal, and null never equals a word; the Text comparison is ordinal
            /// and case-sensitive.
            /// </summary>
            public bool Equals(Word x, Word y)
            {
                if (x == null || y == null)
                    return x == null && y == null;

                return x.Text.Equals(y.Text)
                    && x.Range.Equals(y.Range)
                    && x.IsFirstWordAfterLineBreak.Equals(y.IsFirstWordAfterLineBreak)
                    && x.IsFirstWordInSentence.Equals(y.IsFirstWordInSentence);
            }

            public int GetHashCode(Word word)
            {
                if (word == null)
                    return 0;
                return word.Text.GetHashCode()
                     ^ word.Range.GetHashCode()
                     ^ word.IsFirstWordAfterLineBreak.GetHashCode()
                     ^ word.IsFirstWordInSentence.GetHashCode();
            }
        }

        /// <summary>
        /// Leaves Range out, so the same text at different positions is equal when both position
        /// flags match.
        /// </summary>
        public class ComparerTextFirstWord
            : Singleton<Word.ComparerTextFirstWord>
            , IEqualityComparer<Word>
        {
            public bool Equals(Word x, Word y)
            {
                if (x == null || y == null)
                    return x == null && y == null;

                return x.Text.Equals(y.Text)
                    && x.IsFirstWordAfterLineBreak.Equals(y.IsFirstWordAfterLineBreak)
                    && x.IsFirstWordInSentence.Equals(y.IsFirstWordInSentence);
            }

            public int GetHashCode(Word word)
            {
                if (word == null)
                    return 0;
                return word.Text.GetHashCode()
                     ^ word.IsFirstWordAfterLineBreak.GetHashCode()
                     ^ word.IsFirstWordInSentence.GetHashCode();
            }
        }

        /// <summary>
        /// Compares only Text, ignoring position, the flags and letter case.
        /// </summary>
        public class ComparerTextIgnoreCase
            : Singleton<Word.ComparerTextIgnoreCase>
            , IEqualityComparer<Word>
        {
            public bool Equals(Word x, Word y)
            {
                if (x == null || y == null)
                    return x == null && y == null;

                return x.Text.Equals(y.Text, StringComparison.CurrentCultureIgnoreCase);
            }

            public int GetHashCode(Word word)
            {
                if (word == null)
                    return 0;
                return word.Text.ToLower().GetHashCode();
            }
        }

        #endregion Inner classes
    }
}
