/*
 * Provides string, StringBuilder and char helpers for null-tolerant comparison, splitting, word
 * and context extraction around a position, wildcard-to-regex conversion, line-break cleanup,
 * converter-based parsing and compact formatting of integer lists. The static character arrays act
 * as shared character classes: WHITESPACE, LINEBREAKS_C and the combined PUNCTUATION back the char
 * predicates, and WHITESPACE is also the default word separator for ExtractWord. Position probes
 * go through CharOr0, which yields '\0' outside the text, so the Has*At predicates, the
 * CountContinuous loops and MightEndOnFileSuffix can look past either end without an index check.
 * Every Split method except SplitByNewLine and SplitCamelCase goes through SplitAndTrim, and
 * ReplaceIgnoreCase and ExtractContext build on the Range-based Replace and Substring overloads.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MelmeTor.Logging;
using MelmeTor.Math;

#endregion

namespace MelmeTor.Extensions
{
    public static partial class StringExtensions
    {
        #region Fields

        private static readonly string[] PERIOD = new[] {"."};
        private static readonly string[] COMMA = new[] {","};
        private static readonly string[] PIPE = new[] {"|"};
        private static readonly string[] SEMICOLON = new[] {";"};
        private static readonly string[] COLON = new[] {":"};
        /// <summary>
        /// Only the CRLF pair is a separator here, so SplitByNewLine leaves text with lone '\n'
        /// breaks in one piece, while RemoveLineBreaks adds "\r" and "\n" itself.
        /// </summary>
        private static readonly string[] NEWLINE = new[] {"\r\n"};
        private static readonly string[] SLASH = new[] {@"/"};
        private static readonly string[] BACKSLASH = new[] {@"\"};
        private static readonly string[] UNDERSCORE = new[] {"_"};
        private static readonly string[] MINUS = new[] {"-"};
        private static readonly string[] SPACE = new[] {" "};

        /// <summary>
        /// Besides the space and the tab, CR and LF controls, this set holds the no-break space,
        /// the vertical tab and the right-to-left mark; IsWhitespace, SplitByWhitespace and the
        /// default ExtractWord all use exactly this set.
        /// </summary>
        public static readonly Char[] WHITESPACE = new[] { ' ', '\n', '\r', '\t', '\xA0', '\xB','\u200F'};
        public static readonly Char[] BRACKETS = new[] { '(', '[', '{', ')', ']', '}'};
        public static readonly Char[] QUOTES = new[] { '\"', '”', '“', '\'', '’' };
        public static readonly Char[] MATH = new[] { '-', '+', '/', '*'};
        public static readonly Char[] SENTENCE = new [] { '.', ',', '?', '!', '-' , ':' , ';' , ELLIPSIS};
        /// <summary>
        /// Vertical tab and the right-to-left mark count as line breaks here too, for IsLinebreak,
        /// RemoveTrailingLineBreaks and the pre-check in RemoveLineBreaks.
        /// </summary>
        public static readonly Char[] LINEBREAKS_C = new[] { '\r', '\n', '\xB','\u200F' };

        public const Char ELLIPSIS = '…';

        /// <summary>
        /// Static field initialisers run in textual order, so this line must stay below SENTENCE,
        /// QUOTES, MATH and BRACKETS; placed above them it would concatenate null arrays and fail
        /// type initialisation. ELLIPSIS inside SENTENCE is a constant and needs no ordering.
        /// </summary>
        private static readonly Char[] PUNCTUATION = (SENTENCE.Concat(QUOTES).Concat(MATH).Concat(BRACKETS)).ToArray();

        /// <summary>
        /// Keys are the wildcard tokens searched for by ContainsWildcards, RemoveWildcards and
        /// WildcardsToRegex; values are the regex fragments that replace them, where '*' becomes
        /// any run of word characters or hyphens and '?' exactly one. Neither fragment contains
        /// '?', the '?' fragment contains no '*', and string.Replace rewrites all matches in one
        /// pass, so an inserted fragment is not expanded again.
        /// </summary>
        private static Dictionary<string, string> WILDCARDS = new Dictionary<string, string> {{@"[^\-]", @"[\w\-]"}, {@"*", @"[\w\-]*"}, {@"?", @"[\w\-]"}};

        #endregion

		#region Public Methods

		/// <summary>
		/// Substitutes String.Empty whenever IsNull reports the text as null; ContainsSafe,
		/// EqualsSafe, EqualsIgnoreCaseSafe and ReplaceIgnoreCase rely on it to compare or measure
		/// a missing string as "".
		/// </summary>
		public static String Safe (this String text)
		{
			return text.IsNull() ? String.Empty : text;
		}

        /// <summary>
        /// Writes attr:value with no spacing, e.g. ("width", 10) appends "width:10"; the value goes
        /// through Append(object), so a null value leaves just "width:".
        /// </summary>
        public static void AppendColonValue(this StringBuilder sb, string attr, object value)
        {            
            sb.Append(attr);
            sb.Append(':');
            sb.Append(value);
        }

        /// <summary>
        /// Appends a space, then attr="value", so repeated calls after a tag name produce a
        /// space-separated attribute list; the value is written through Append(object) as it is.
        /// </summary>
        public static void AppendAttrQuote(this StringBuilder sb, string attr, object value)
        {
            sb.Append(' ');
            sb.Append(attr);
            sb.Append("=\"");
            sb.Append(value);
            sb.Append('\"'); 
        }

        /// <summary>
        /// Appends value count times, inserting prefix before a copy only when the builder already
        /// has content, so an empty builder with prefix ", ", value "a" and count 3 becomes "a, a,
        /// a". An empty value appends nothing, not even the prefix; count 0 appends nothing and a
        /// negative count makes Enumerable.Range throw.
        /// </summary>
        public static void AppendPrefixed(this StringBuilder sb, string prefix, string value, int count = 1)
        {
            foreach(var i in Enumerable.Range(0,count))
            {
                if (value.Length > 0)
                {
                    if (sb.Length > 0) sb.Append(prefix);
                    sb.Append(value);
                }
            }
        }

        /// <summary>
        /// The char is turned into a one-character string and searched with the string overload of
        /// Contains.
        /// </summary>
        public static bool Contains(this string text, char c)
        {
            return text.Contains(Convert.ToString(c));
        }

		/// <summary>
		/// Both sides pass through Safe, so a null other always matches and a null text matches
		/// only a null or empty other; ContainsSafe(null, null) is true.
		/// </summary>
		public static bool ContainsSafe (this string text, string other)
		{
			return Safe(text).Contains(Safe(other));
		}

		/// <summary>
		/// Compares ordinally ignoring case, while IndexOfIgnoreCase and ContainsIgnoreCase use
		/// invariant-culture rules; for some characters the two can give different answers.
		/// </summary>
		public static bool ContainsCaseInsensitive(this String text, string toSearch)
		{
			return text.IndexOf(toSearch, StringComparison.OrdinalIgnoreCase) >= 0;
		}

        public static int IndexOfIgnoreCase(this string text, string other)
        {
            // Null on either side gives -1 instead of an exception, which ContainsIgnoreCase turns
            // into false; an empty other is found at index 0.
            if (other.IsNull() || text.IsNull()) return -1;
            return text.IndexOf(other, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool ContainsIgnoreCase(this string text, string other)
        {
            return text.IndexOfIgnoreCase(other) > -1;
        }

        /// <summary>
        /// Replaces each case-insensitive match of a, scanning left to right. Example: "aXa" with a
        /// = "x" and b = "yy" finds 1, builds "ayya", resumes at 3 and stops. A null b deletes the
        /// matches, since concatenating null adds nothing and Safe gives it length 0. A null or
        /// empty a, or a null text, returns the input unchanged.
        /// </summary>
        public static string ReplaceIgnoreCase(this string text, string a, string b)
        {
            if (string.IsNullOrEmpty(a) || text.IsNull()) return text;
            int pos = -1;
            var from = 0;
            while ((pos = text.IndexOf(a, from, StringComparison.InvariantCultureIgnoreCase)) != -1)
            {
                text = text.Replace(new Range<int>(pos, a.Length), b);
                // Resuming past the inserted text rather than past the old match keeps a
                // replacement that contains a, such as "a" to "aa", from being matched again and
                // looping forever.
                from = pos + b.Safe().Length;
            }
            return text;
        }

        public static bool StartsWithIgnoreCase(this string text, string other)
        {            
            return text.StartsWith(other, StringComparison.InvariantCultureIgnoreCase);
        }

		/// <summary>
		/// Either string being null gives false instead of an exception; an empty other matches any
		/// non-null text.
		/// </summary>
		public static bool StartsWithSafe (this string text, string other)
		{
			return other.IsNotNull() && text.IsNotNull() && text.StartsWith(other);
		}

        /// <summary>
        /// True when either string is a prefix of the other, so ("abc", "ab") and ("ab", "abc")
        /// both give true; a null or empty string on either side gives false. Both checks use
        /// string.StartsWith(string), which compares by current culture.
        /// </summary>
        public static bool StartsWithViceVersa(this string text, string other)
        {            
            return   (!string.IsNullOrEmpty(other)      && !string.IsNullOrEmpty(text)      && (text.StartsWith(other)  || other.StartsWith(text)) );
        }

		/// <summary>
		/// Reads the last character directly; null or empty text gives false.
		/// </summary>
		public static bool EndsWith (this string text, char c)
		{
			if (string.IsNullOrEmpty(text)) { return false; }
			return text[text.Length - 1] == c;
		}

		public static bool EndsWithSafe (this string text, string other)
		{
			return other.IsNotNull() && text.IsNotNull() && text.EndsWith(other);
		}

		/// <summary>
		/// Null and "" compare equal because both sides pass through Safe; the comparison itself is
		/// ordinal.
		/// </summary>
		public static bool EqualsSafe (this string text, string other)
		{
			return string.Equals(text.Safe(), other.Safe());
		}

		/// <summary>
		/// Same null handling as EqualsSafe, with invariant-culture case folding, so null equals ""
		/// and "ABC" equals "abc".
		/// </summary>
		public static bool EqualsIgnoreCaseSafe (this string text, string other)
		{
			return string.Equals(text.Safe(), other.Safe(), StringComparison.InvariantCultureIgnoreCase);
		}

        public static bool EndsWithIgnoreCase(this string text, string other)
        {          
            return text.EndsWith(other, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Tests searchterms in argument order and returns the first one that value starts with, or
        /// string.Empty when none does; an empty term matches any value, so its place in the list
        /// decides the result.
        /// </summary>
        public static string FindStartsWith(this string value, params string[] searchterms)
        {
            return searchterms.FirstOrDefault(v => value.StartsWith(v), string.Empty);
        }

		#endregion

		#region Join

		public static string Join<T>(this IEnumerable<T> items)
		{
			return Join(items, String.Empty);
		}

		/// <summary>
		/// A separator is added only once the buffer holds text, so leading items that render as
		/// empty vanish without separators while later empty items keep theirs: with "," the items
		/// "", "a", "b" give "a,b" but "a", "", "b" give "a,,b". A null sequence gives "".
		/// </summary>
		public static string Join<T>(this IEnumerable<T> items, string separator)
		{
			StringBuilder buffer = new StringBuilder();

			if (items != null) foreach (var item in items)
			{
				if (buffer.Length > 0) buffer.Append(separator);
				buffer.Append(item);
			}

			return buffer.ToString();
		}

		/// <summary>
		/// With more than max items, the first max are joined and the separator plus ELLIPSIS is
		/// appended: "a", "b", "c" with "," and max 2 give "a,b,…". The sequence is enumerated by
		/// Count and again by Take, so it must yield the same items both times.
		/// </summary>
		public static string Join<T>(this IEnumerable<T> items, String separator, int max)
		{
			if (items != null && items.Count() > max)
			{
				return items.Take(max).Join(separator) + separator + ELLIPSIS;
			}
			return items.Join(separator);
		}

		#endregion

		#region IndexesOf

		/// <summary>
		/// An iterator, so nothing runs until enumeration; it yields the ascending positions where
		/// c occurs, e.g. "a.b.c" and '.' give 1 and 3.
		/// </summary>
		public static IEnumerable<int> IndexesOf (this string text, char c)
		{
			for (int index = 0 ; index < text.Length ; index++) if (text[index] == c) yield return index;
		}

		#endregion

        #region CountOccurrences

        /// <summary>
        /// Counts non-overlapping matches by jumping past each one, so "aaaa" with "aa" gives 2,
        /// not 3. The pattern is expected to be non-empty, because the search index advances by its
        /// length.
        /// </summary>
        public static int CountOccurrences(this string text, string pattern)
        {
            var count = 0; var index = 0;
            while ((index = text.IndexOf(pattern, index)) != -1)
            {
                index += pattern.Length;
                count++;
            }
            return count;
        }

        #endregion

        #region CountWords

        public static int CountWords(this string text)
        {
            // Counts runs of word characters, so "ab cd" gives 2.
            var matches = Regex.Matches(text, @"\w+");
            return matches.Count;
        }

        #endregion

        #region CountContinuousCharAt

        /// <summary>
        /// The loop body is empty: the header advances i and count together while c repeats from
        /// offset on, so "xxaaab" with 'a' at 2 gives 3. HasCharAt is false outside the text, so a
        /// negative offset gives 0.
        /// </summary>
        public static int CountContinuousCharAt(this string text, char c, int offset)
        {
            var count = 0;
            for (var i = offset; i < text.Length && text.HasCharAt(c, i); count++, i++);
            return count;
        }

        #endregion

        #region CountContinousCharAtRev

        /// <summary>
        /// Walks toward the start instead: "aab" with 'a' at 1 gives 2, and for any c other than
        /// '\0' an offset past the end gives 0 because CharOr0 yields '\0' there.
        /// </summary>
        public static int CountContinousCharAtRev(this string text, char c, int offset)
        {
            var count = 0;
            for (var i = offset; i >= 0 && text.HasCharAt(c, i); count++, i--);
            return count;
        }

        #endregion

        #region Replace

        /// <summary>
        /// Keeps the text before range.Start and from range.End on, with the replacement between;
        /// both bounds must lie inside the text or Substring throws. ReplaceIgnoreCase uses it to
        /// swap one match.
        /// </summary>
        public static string Replace(this String text, Range<int> range, string with)
		{
			return text.Substring(0, range.Start) + with + text.Substring(range.End);			
		}

		/// <summary>
		/// Runs one Replace per entry, each on the previous result, so "a-b_c" with '-' and '_' and
		/// ' ' gives "a b c".
		/// </summary>
		public static string Replace(this String text, char[] chars, char c)
		{
			foreach(char x in chars)
			{
				text = text.Replace(x, c);
			}
			return text;
		}


		#endregion

		#region Substring / ExtractContext (on Range)


		/// <summary>
		/// Clip gets Length - 1 as the start's upper bound but Length as the end's, and Math.Max
		/// keeps the start's bound at 0 for an empty string; the cut then takes end minus start
		/// characters.
		/// </summary>
		public static string Substring(this String text, Range<int> range)
		{
			var position = MathUtils.Clip(range.Start, 0, System.Math.Max(0, text.Length - 1));
			var end      = MathUtils.Clip(range.End, 0, text.Length);
			return text.Substring(position, end - position);
        }

		#endregion

        #region Split By '.'

        public static IEnumerable<string> SplitByPeriod(this string text)
        {
            return text.SplitAndTrim(PERIOD);
        }

        #endregion

        #region Split By ','

        public static IEnumerable<string> SplitByComma(this string text)
        {
            return text.SplitAndTrim(COMMA);
        }

        #endregion

        #region Split By '|'

        public static IEnumerable<string> SplitByPipe(this string text)
        {
            return text.SplitAndTrim(PIPE);
        }

        #endregion

        #region Split By ';'

        public static IEnumerable<string> SplitBySemicolon(this string text)
        {
            return text.SplitAndTrim(SEMICOLON);
        }

        #endregion

        #region Split By ':'

        public static IEnumerable<string> SplitByColon(this string text)
        {
            return text.SplitAndTrim(COLON);
        }

        #endregion

        #region Split by New Lines

        /// <summary>
        /// Trims only the whole text and keeps empty entries, so "a\r\n\r\nb " gives "a", "" and
        /// "b"; the pieces are not trimmed, and lone '\n' breaks don't split.
        /// </summary>
        public static IEnumerable<string> SplitByNewLine(this string text)
        {
            return text.Trim().Split(NEWLINE, StringSplitOptions.None);
        }

        #endregion

        #region Split by '/'

        public static IEnumerable<string> SplitBySlash(this string text)
        {
            return text.SplitAndTrim(SLASH);
        }

        #endregion

        #region Split by '\'

        public static IEnumerable<string> SplitByBackslash(this string text)
        {
            return text.SplitAndTrim(BACKSLASH);
        }

        #endregion

        #region Split by '_'

        public static IEnumerable<string> SplitByUnderscore(this string text)
        {
            return text.SplitAndTrim(UNDERSCORE);
        }

        #endregion

        #region Split by '-'

        public static IEnumerable<string> SplitByMinus(this string text)
        {
            return text.SplitAndTrim(MINUS);
        }

        #endregion

        #region Split by ' '

        public static IEnumerable<string> SplitBySpace(this string text)
        {
            return text.SplitAndTrim(SPACE);
        }

        #endregion

        #region Split by Whitespace

        /// <summary>
        /// Uses the char-array overload, so any single WHITESPACE character separates, and runs of
        /// them leave no empty pieces.
        /// </summary>
        public static IEnumerable<string> SplitByWhitespace(this string text)
        {
            return text.SplitAndTrim(WHITESPACE);
        }

        #endregion

        #region SplitCamelCase

        /// <summary>
        /// Breaks identifiers and phrases into words at case changes, at letter-digit boundaries
        /// and at commas, whitespace or hyphens, e.g. "fooBar baz2X" gives "foo", "Bar", "baz", "2"
        /// and "X".
        /// </summary>
        public static IEnumerable<string> SplitCamelCase(this String text)
        {
            const string validchars = @"[a-zA-Z0-9]";
            const string uppercaseLetter = @"[A-Z]";
            const string lowercaseLetter = @"[a-z]";
            const string numericLetter = @"[0-9]";
            const string otherCharacters = @"[,\s\-]";

            // A letter or digit before a split point is only looked at (lookbehind), so it stays in its piece;
            // separators are consumed. This pattern splits at a space between two uppercase letters.
            const string upperWithUpperAfter = "(?<=" + uppercaseLetter + @") (?=" + uppercaseLetter + ")";
            // Splits before an uppercase letter that starts a word after uppercase letters ("HTMLParser").
            const string upperWithLowerAfter = "(?<=" + uppercaseLetter + @")(?=" + uppercaseLetter + lowercaseLetter + ")";
            // Zero-width split between a lowercase and an uppercase letter, so "fooBar" splits
            // into "foo" and "Bar" with no character lost.
            const string lowerWithUpperAfter = "(?<=" + lowercaseLetter + @")(?=" + uppercaseLetter + ")";
            const string lowerWithLowerAfter = lowercaseLetter + @"(?=" + lowercaseLetter + ")";
            const string upperWithNumberAfter = "(?<=" + uppercaseLetter + @")(?=" + numericLetter + ")";
            const string lowerWithNumberAfter = "(?<=" + lowercaseLetter + @")(?=" + numericLetter + ")";

            const string numberWithUpperAfter = "(?<=" + numericLetter + @")(?=" + uppercaseLetter + ")";
            const string numberWithLowerAfter = "(?<=" + numericLetter + @")(?=" + lowercaseLetter + ")";
            const string numberWithNumberAfter = numericLetter + @"(?=" + numericLetter + ")";

            // This and the other patterns built on otherCharacters consume exactly one separator
            // character, so it appears in neither piece.
            const string upperWithOtherAfter = "(?<=" + uppercaseLetter + ")" + otherCharacters;
            const string lowerWithOtherAfter = "(?<=" + lowercaseLetter + ")" + otherCharacters;
            const string numberWithOtherAfter = "(?<=" + numericLetter + ")" + otherCharacters;
            const string otherWithUpperAfter = otherCharacters + @"(?=" + uppercaseLetter + ")";
            const string otherWithLowerAfter = otherCharacters + @"(?=" + lowercaseLetter + ")";
            const string otherWithNumberAfter = otherCharacters + @"(?=" + numericLetter + ")";

            // Runs of two or more characters that are not valid chars are dropped before a valid char.
            const string splitString = @"[^a-zA-Z0-9]{2,}(?=" + validchars + @")";

            // For example, "foo -- bar" enters the nested loops as "foo" and "bar".
            string[] s = Regex.Split(text, splitString);

            var ret = new List<string>();

            // Each nested loop runs one more Regex.Split over every piece from the stage before,
            // in a fixed order. Pieces are added without filtering, so a leading separator, as in
            // " Foo", yields an empty first piece.
            foreach (String p in s)
            {
                string[] upperSplit = Regex.Split(p, upperWithUpperAfter);
                foreach (String q in upperSplit)
                {
                    string[] lower = Regex.Split(q, lowerWithUpperAfter);
                    foreach (String r in lower)
                    {
                        string[] otherSplit = Regex.Split(r, otherWithLowerAfter);
                        foreach (String t in otherSplit)
                        {
                            string[] o = Regex.Split(t, lowerWithOtherAfter);
                            foreach (String u in o)
                            {
                                string[] upper = Regex.Split(u, upperWithNumberAfter);
                                foreach (String v in upper)
                                {
                                    string[] lowerNumber = Regex.Split(v, lowerWithNumberAfter);
                                    foreach (String w in lowerNumber)
                                    {
                                        string[] numberUpper = Regex.Split(w, numberWithUpperAfter);
                                        foreach (String x in numberUpper)
                                        {
                                            string[] numberLower = Regex.Split(x, numberWithLowerAfter);
                                            foreach (String y in numberLower)
                                            {
                                                string[] numberNumber = Regex.Split(y, numberWithOtherAfter);
                                                foreach (String z in numberNumber)
                                                {
                                                    string[] upperOther = Regex.Split(z, upperWithOtherAfter);
                                                    foreach (String a in upperOther)
                                                    {
                                                        string[] othersStuff = Regex.Split(a, otherWithUpperAfter);
                                                        foreach (String b in othersStuff)
                                                        {
                                                            string[] b1 = Regex.Split(b, otherWithLowerAfter);
                                                            foreach (String c in b1)
                                                            {
                                                                string[] c1 = Regex.Split(c, otherWithNumberAfter);
                                                                foreach (String d in c1)
                                                                {
                                                                    string[] upperWithLetter = Regex.Split(d, upperWithLowerAfter);
                                                                    foreach (String e in upperWithLetter)
                                                                    {
                                                                        ret.Add(e);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        #endregion

        #region Helpers (split by)

        /// <summary>
        /// Empty pieces are dropped before trimming, so a whitespace-only piece survives as "": "a,
        /// ,b" split by comma gives "a", "" and "b". The Select is lazy, so trimming happens as the
        /// caller enumerates.
        /// </summary>
        private static IEnumerable<string> SplitAndTrim(this string text, string[] separators)
        {
            return text.Trim().Split(separators, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim());
        }

        private static IEnumerable<string> SplitAndTrim(this string text, char[] separators)
        {
            return text.Trim().Split(separators, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim());
        }

        #endregion

        #region CharAt

        /// <summary>
        /// Returns null instead of a character outside the text, letting callers tell a missing
        /// position from a real '\0', which CharOr0 cannot do.
        /// </summary>
        public static char? CharAt(this string text, int index)
        {
            if (MathUtils.IsInRange(index, 0, text.Length - 1))
            {
                return text[index];
            }
            return null;
        }

        #endregion

        #region HasCharAt

        public static bool HasCharAt(this string text, char c, int index)
        {
            return text.CharOr0(index) == c;
        }

        /// <summary>
        /// A real '\0' inside the text also gives false, because '\0' is CharOr0's out-of-range
        /// marker.
        /// </summary>
        public static bool HasCharAt(this string text, int index)
        {
            return text.CharOr0(index) != '\0';
        }

        #endregion

        #region HasDigitAt

        /// <summary>
        /// Uses the ASCII-only IsDigit below, not char.IsDigit.
        /// </summary>
        public static bool HasDigitAt(this string text, int index)
        {
            return text.CharOr0(index).IsDigit();
        }

        #endregion

        #region HasWhitespaceAt

        public static bool HasWhitespaceAt(this string text, int index)
        {
            return text.CharOr0(index).IsWhitespace();
        }

        #endregion

        #region HasPunctuationAt

        public static bool HasPunctuationAt(this string text, int index)
        {
            return text.CharOr0(index).IsPunctuation();
        }

        #endregion

        #region CharOr0

        /// <summary>
        /// The shared bounds guard for the Has*At helpers: any index below 0, or at or past Length,
        /// gives '\0' instead of an exception.
        /// </summary>
        public static char CharOr0(this string text, int index)
        {
            return index < 0 || index >= text.Length ? '\0' : text[index];
        }

        #endregion

        #region ExtractWord

        public static string ExtractWord(this string text, int index)
        {
            return text.ExtractWord(index, WHITESPACE);
        }

        /// <summary>
        /// Returns the separator-free run around index, e.g. "hello big world" at 7 gives "big"; at
        /// a separator, such as index 5 there, it gives the preceding word "hello".
        /// </summary>
        public static string ExtractWord(this string text, int index, char[] separators)
        {
            // Find index of the first separator after index
            var w_end = text.IndexOfAny(separators, index);
            // With no separator after index the word runs to the last character; otherwise w_end
            // steps back onto the character before the separator.
            if (w_end == -1)
            {
                w_end = text.Length - 1;
            }
            else
            {
                w_end = System.Math.Max(0, w_end - 1);
            }

            // Find index of the last separator before index
            var w_start = text.LastIndexOfAny(separators, System.Math.Max(0, w_end - 1));
            // LastIndexOfAny searches from one before w_end, so for "hello big world" at 7, w_end
            // 8 finds the space at 5 and the word starts at 6; with no earlier separator the word
            // starts at 0.
            if (w_start == -1 || w_start == w_end)
            {
                w_start = 0;
            }
            else
            {
                w_start += 1;
            }

            // w_end is inclusive, hence the + 1: start 6 and end 8 give a length of 3.
            return text.Substring(w_start, w_end - w_start + 1);
        }

        #endregion

        #region Extract Context

        public static string ExtractContext(this string text, Range<int> range)
        {
            return text.Substring(text.ToContextRange(range));
        }

        /// <summary>
        /// Widens range into a context window: sBefore spans from 10 to 3 characters before
        /// range.Start and sAfter from 3 to 10 characters after range.End, each kept inside the
        /// text by Math.Max and Math.Min. For a range from 20 to 25 in a 100-character text they
        /// are 10 to 17 and 28 to 35.
        /// </summary>
        public static Range<int> ToContextRange(this string text, Range<int> range)
        {
            const int after = 3;
            const int before = 10;

            var sBefore = Range<int>.CreateStartEnd(System.Math.Max(range.Start - before, 0), System.Math.Max(range.Start - after, 0));
            var sAfter = Range<int>.CreateStartEnd(System.Math.Min(range.End + after, text.Length), System.Math.Min(range.End + before, text.Length));


            // pos1 is the last space or no-break space before range.Start; pos2 is the first one
            // found from the smaller of range.End and sAfter.End.
            var pos1 = text.Substring(0, range.Start).LastIndexOfAny(new[] { ' ', '\xA0' }).IfValid().Select(v => v, -1);
            var pos2 = text.IndexOfAny(new[] { ' ', '\xA0' }, System.Math.Min(range.End, sAfter.End));

            // Start moves just past pos1 only when sBefore contains it, and end moves to pos2 only
            // when sAfter contains it, so the window prefers word boundaries; otherwise the outer
            // edges sBefore.Start and sAfter.End are used, and both results go through the
            // windows' Clip before the start-and-length range is built.
            var start = (sBefore.Contains(pos1) ? pos1 + 1 : sBefore.Start);
            var end = (sAfter.Contains(pos2) ? pos2 : sAfter.End);

            start = sBefore.Clip(start);
            end = sAfter.Clip(end);
            return new Range<int>(start, end - start);
        }

        #endregion

        #region MightEndOnFileSuffix

        /// <summary>
        /// True when a '.' sits fourth or fifth from the end, as in "a.txt" or "a.html", or when
        /// ".htm" occurs anywhere; on very short strings the negative positions reach CharOr0 and
        /// give false instead of throwing.
        /// </summary>
        public static bool MightEndOnFileSuffix(this string text)
        {
            return text.HasCharAt('.', text.Length - 4)   ||
                   text.HasCharAt('.', text.Length - 5)   ||
                   text.Contains(@".htm");
        }

        #endregion

        #region ContainsWildcards

        /// <summary>
        /// Each WILDCARDS key is checked as a plain substring.
        /// </summary>
        public static bool ContainsWildcards(this string pattern)
        {
            return WILDCARDS.Keys.Any(t => pattern.Contains(t));
        }

        #endregion

        #region RemoveWildcards

        /// <summary>
        /// Deletes every occurrence of each wildcard key, so "file*.t?t" gives "file.tt".
        /// </summary>
        public static string RemoveWildcards(this string pattern)
        {
            var temp = pattern;
            foreach (var wildcard in WILDCARDS)
            {
                if (temp.Contains(wildcard.Key))
                {
                    temp = temp.Replace(wildcard.Key, string.Empty);
                }
            }
            return temp;
        }

        #endregion

        #region WildcardsToRegex

        /// <summary>
        /// Escapes regex special characters, wraps the whole pattern in parentheses and then
        /// expands the wildcards: "*.txt" becomes "([\w\-]*\.txt)".
        /// </summary>
        public static string WildcardsToRegex(this string pattern)
        {
            // The outer "(" and ")" are concatenated after the Replace chain, so they stay
            // unescaped and form one group around the pattern.
            var temp = @"(" + pattern.Replace(@"$", @"\$")
                .Replace(@".", @"\.")
                .Replace(@"{", @"\(")
                .Replace(@"}", @"\)")
                .Replace(@"(", @"\(")
                .Replace(@")", @"\)")
                .Replace(@"^", @"\^")
                .Replace(@"#", @"\#")
                .Replace(@"&", @"\&") +
                @")";
            foreach (var wildcard in WILDCARDS)
            {
                if (temp.Contains(wildcard.Key))
                {
                    temp = temp.Replace(wildcard.Key, wildcard.Value);
                }
            }
            return temp;
        }

        #endregion

        #region Pad

        /// <summary>
        /// Makes sure that the string is not null.
        /// </summary>
        public static string Pad(this string text)
        {
            return text ?? string.Empty;
        }

        #endregion

        #region Limit

        /// <summary>
        /// Makes sure a string is not longer than a given length.
        /// </summary>
        public static string Limit(this string text, int maxLength)
        {
            // A null text gives "" rather than null; otherwise only text longer than maxLength is
            // cut, e.g. "abcdef" with 3 gives "abc".
            if (text == null) return string.Empty;
            if (text.Length > maxLength) return text.Substring(0, System.Math.Min(maxLength, text.Length));
            return text;
        }

        #endregion

        #region RemoveLineBreaks / RemoveTrailingLineBreaks

        public static string RemoveLineBreaks(this string text)
        {
            // Each CRLF pair, then each lone '\r' or '\n', is turned into one space.
            if (!string.IsNullOrEmpty(text) && LINEBREAKS_C.Any(x => text.Contains(x)))
            {
                // CRLF is replaced before the single characters; in the other order each pair
                // would become two spaces.
                foreach (var x in NEWLINE.Concat(new[] { "\r", "\n" }))
                {
                    text = text.Replace(x, " ");
                }
            }
            return text;
        }

        /// <summary>
        /// Drops every trailing LINEBREAKS_C character, so "ab\r\n\r\n" gives "ab"; spaces are not
        /// line breaks, so "ab \n" gives "ab ".
        /// </summary>
        public static string RemoveTrailingLineBreaks(this string text)
        {
            if (!string.IsNullOrEmpty(text) && LINEBREAKS_C.Any(x => text.Contains(x)))
            {
                var text_length = text.Length;
                // Only the length moves back here, so a single Substring builds the result.
                while (text_length > 0 && LINEBREAKS_C.Any(x => text[text_length - 1] == x))
                {
                    --text_length;
                }
                text = text.Substring(0, text_length);
            }
            return text;
        }

        #endregion

        #region EmailToDomain

        /// <summary>
        /// Converts 'foo@bar.com' to 'bar.com'.
        /// </summary>
        public static string EmailToDomain(this String text)
        {
            var r = text;
            if (!string.IsNullOrEmpty(text))
            {
                // Cuts at the first '@', so "a@b@c" gives "b@c"; text with no '@' comes back
                // unchanged, as do null and empty text.
                var x = text.IndexOf('@');
                if (x != -1) r = r.Substring(x + 1);
            }
            return r;
        }

        #endregion

		#region FixInvalidChars

		/// <summary>
		/// Each control character below 32 except '\n', including '\r' and '\t', becomes a space,
		/// so "a\tb\r\n" gives "a b \n"; null gives "".
		/// </summary>
		public static string FixInvalidChars(this string text)
		{
            if (text.IsNull()) text = string.Empty;

			// Checks first whether any change is needed, so text without such characters is
			// returned as the same instance without building a copy.
			if (text.Any(c => c < 32 && c != '\n'))
			{
				StringBuilder buffer = new StringBuilder();
				foreach (char c in text)
				{
					if (c >= 32 || c == '\n') buffer.Append(c); else buffer.Append(' ');
				}
				return buffer.ToString();
			}
			return text;
		}

		#endregion        
        
        #region Char Helpers

        /// <summary>
        /// ASCII letters only; accented letters give false.
        /// </summary>
        public static bool IsAToZ(this char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }

        /// <summary>
        /// Accepts only ASCII '0' to '9', unlike char.IsDigit in StripBeginningDigits and
        /// StripEndingDigits, which also accepts other Unicode decimal digits.
        /// </summary>
        public static bool IsDigit(this char c)
        {
            return (c >= '0' && c <= '9');
        }

        public static bool IsSign(this char c)
        {
            return (c == '+' || c == '-');
        }

        public static bool IsLinebreak(this char c)
        {
            return LINEBREAKS_C.Contains(c);
        }

        public static bool IsWhitespace(this char c)
        {
            return WHITESPACE.Contains(c);
        }

        public static bool IsPunctuation(this char c)
		{
			return PUNCTUATION.Contains(c);
		}

        public static bool IsPeriod(this char c)
        {
            return c == '.';
        }

        #endregion

        #region IsWhitespace (for string text)

        /// <summary>
        /// Null or empty text gives false, while any non-empty text made only of WHITESPACE
        /// characters, such as a space followed by a no-break space, gives true.
        /// </summary>
        public static bool IsWhitespace(this string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(v => v.IsWhitespace());
        }

        #endregion

        #region IsInteger

        /// <summary>
        /// Accepts only ASCII digits with no sign, so "-1" gives false; an empty string has no
        /// failing character and gives true.
        /// </summary>
        public static bool IsInteger(this string text)
        {
            foreach (var c in text)
            {
                if (c < '0' || c > '9') return false;
            }
            return true;
        }

        #endregion

        #region ToUTF8Stream

        /// <summary>
        /// Encoding.UTF8.GetBytes writes no byte-order mark, and the returned MemoryStream starts
        /// at position 0; the caller owns the stream and disposes it.
        /// </summary>
        public static Stream ToUtf8Stream(this string value)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(value));
        }

        #endregion

        #region ToAZ

        /// <summary>
        /// Maps 0 to 'A' through 25 to 'Z' by offsetting from code 65 and clamping at 90: 3 gives
        /// 'D', 30 gives 'Z' and any negative value gives 'A'.
        /// </summary>
        public static char ToAZ(this int value)
        {
            return (char)System.Math.Max(65, System.Math.Min(65 + value, 90));
        }

        #endregion

		#region ConvertTo

		/// <summary>
		/// Returns defaultValue when input is null, there is no converter, or conversion throws;
		/// the failure is logged unless logFormatExceptions is false.
		/// </summary>
		/// <summary>
		/// Converts with the type's converter; throws when the text cannot be converted.
		/// </summary>
		public static T ConvertTo<T>(this string input)
		{
			return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(input);
		}

		public static T ConvertTo<T>(this string input, T defaultValue, bool logFormatExceptions = true)
		{
			// The cast to T also sits inside the try, so a converter result of another type also
			// ends in defaultValue; "abc".ConvertTo(5) returns 5 and logs, while "12".ConvertTo(0)
			// returns 12.
			var result = defaultValue;
			try
			{
				var tc = TypeDescriptor.GetConverter(typeof (T));
				if (tc.IsNotNull() && input.IsNotNull())
				{
					result = (T)tc.ConvertFromString(input);
				}

			}
			catch(Exception e)
            {
                if (logFormatExceptions) Logger.LogException(e);
			}
			return result;
		}

		#endregion

		#region TrimLines

		/// <summary>
		/// A first or last line that is empty after trimming is dropped, while inner empty lines
		/// stay: "\n a \n\n b \n" gives "a\n\nb". Text without '\n' is simply trimmed.
		/// </summary>
		public static string TrimLines(this string text)
		{
            if (text.Contains('\n'))
            {
                var builder = new StringBuilder();
                // Split on '\n'; the '\r' of a CRLF pair is removed by Trim. The output joins
                // lines with '\n'.
                var split = text.Split('\n');
                for (var i = 0; i < split.Length; i++)
                {
                    var part = split[i].Trim();
                    if ((i == 0 || i == split.Length - 1) && string.IsNullOrEmpty(part)) continue;

                    if (builder.Length > 0) builder.Append('\n');
                    builder.Append(part);
                }
                return builder.ToString();
            }
            return text.Trim();
		}

		#endregion

		#region StripEndAt

		/// <summary>
		/// Keeps the text before the first occurrence of separator, so "a.b.c" with "." gives "a";
		/// null or empty text is returned as it is.
		/// </summary>
		public static string StripEndAt(this string text, string separator)
		{
			if (!string.IsNullOrEmpty(text) && text.Contains(separator))
			{
				return text.Substring(0, text.IndexOf(separator));
			}
			return text;
		}

		#endregion

		#region StripBegin

		/// <summary>
		/// Removes toStrip once from the start when present, so "//x" with "/" gives "/x"; a null
		/// text gives "".
		/// </summary>
		public static string StripBegin(this string text, string toStrip)
		{
			var tempResult = text;
            tempResult = tempResult ?? string.Empty;

			if (tempResult.StartsWith(toStrip))
			{
				tempResult = tempResult.Substring(toStrip.Length);
			}
			return tempResult;
		}

		#endregion

		#region StripEnd

		/// <summary>
		/// Removes one trailing toStrip, e.g. "file.txt.txt" with ".txt" gives "file.txt"; the
		/// string argument selects string.EndsWith, not the char overload above.
		/// </summary>
		public static string StripEnd(this string text, string toStrip)
		{
			if (text.EndsWith(toStrip))
			{
				return text.Substring(0, text.Length - toStrip.Length);
			}
			return text;
		}

		#endregion

		#region StripBeginningDigits

		/// <summary>
		/// Removes leading characters that char.IsDigit accepts, one at a time, so "123abc45" gives
		/// "abc45" and an all-digit string gives "".
		/// </summary>
		public static string StripBeginningDigits(this string text)
		{
			while (text.Length > 0 && char.IsDigit(text.First()))
			{
                text = text.Substring(1);
			}
			return text;
		}

		#endregion

		#region StripEndingDigits

		/// <summary>
		/// Works from the end instead: "123abc45" gives "123abc".
		/// </summary>
		public static string StripEndingDigits(this string text)
		{
			while (text.Length > 0 && char.IsDigit(text.Last()))
			{
                text = text.Substring(0, text.Length - 1);
			}
            return text;
		}

		#endregion

		#region PascalCaseToSentence

		/// <summary>
		/// Consecutive capitals each become their own word: "URLParser" gives "u r l parser".
		/// </summary>
		public static string PascalCaseToSentence(this string text)
		{
			// Every capital becomes a space and its lowercase form, the spaces are collapsed and
			// trimmed, so "FooBar" gives "foo bar".
			return Regex.Replace(Regex.Replace(text, @"[A-Z]", x => " " + char.ToLower(x.ToString()[0])), @"[ ]{2,}", " ").Trim();
		}

		#endregion

		#region PrependIfMissing / AppendIfMissing

		/// <summary>
		/// A null text gives just the prefix; otherwise the prefix is added only when absent, so
		/// "/a" with "/" stays "/a" and "a" becomes "/a".
		/// </summary>
		public static string PrependIfMissing(this string text, string prefix)
		{
			string result = text ?? string.Empty;
			if (!result.StartsWith(prefix)) result = prefix + result;
			return result;
		}

		/// <summary>
		/// A null text gives just the suffix; "a/" with "/" stays "a/" and "a" becomes "a/".
		/// </summary>
		public static string AppendIfMissing(this string text, string suffix)
		{
			string result = text ?? string.Empty;
			if (!result.EndsWith(suffix)) result += suffix;
			return result;
		}
        
        #endregion        

        #region AppendPluralS

        /// <summary>
        /// Null or empty text is returned unchanged, and text already ending in "s" gets nothing
        /// more, so "bus" stays "bus" and "cat" becomes "cats".
        /// </summary>
        public static string AppendPluralS(this String text)
        {
            var result = text;
            if (!string.IsNullOrEmpty(result)) result = result.AppendIfMissing(@"s");
            return result;
        }

        #endregion

        #region GroupedToString

        /// <summary>
        /// Sorts the numbers, cuts them into runs of consecutive values and has AddGroup write each
        /// run: 5, 1, 2, 3, 7, 8 give "1-3, 5, 7, 8". An empty sequence gives "".
        /// </summary>
        public static string GroupedToString(this IEnumerable<int> ints)
        {
            var sb = new StringBuilder();
            var group = new List<int>();

            foreach (var x in ints.OrderBy(i => i))
            {
                // A new run starts only when the next value is more than one above the last; a
                // duplicate stays in the current run, so 1, 1 form one group and print "1, 1".
                if (group.Count > 0 && group.Last() < x - 1)
                {
                    AddGroup(sb, group);
                    group.Clear();
                }
                group.Add(x);
            }

            if (group.Count > 0)
            {
                AddGroup(sb, group);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Runs of one or two values are listed in full and longer runs as first-last; because the
        /// input is sorted, First and Last are the run's lowest and highest values.
        /// </summary>
        private static void AddGroup(StringBuilder sb, IEnumerable<int> group)
        {
            if (sb.Length > 0) sb.Append(", ");
            if (group.Count() == 1)
            {
                sb.Append(group.First());
            }
            else if (group.Count() == 2)
            {
                sb.AppendFormat(@"{0}, {1}", group.First(), group.Last());
            }
            else
            {
                sb.AppendFormat(@"{0}-{1}", group.First(), group.Last());
            }
        }

        #endregion
	}
}
