/*
 * Classifies and rewrites the letter case of a text, one word at a time. The Is…Text checks and
 * ToCapitalization split the text into Word objects, split hyphenated words, and test each word
 * with the per-word case predicates at the bottom of the class. ApplyCapitalization and the
 * To…Text methods instead change each Word's Text in place and splice it back into the string by
 * its Range. That splicing relies on every word keeping its length, because later ranges index
 * into the already rewritten string. IsExcludedWord picks the words that title case must leave
 * alone, and IndicatorOfTitleCase lists the short words a title keeps lowercase unless
 * capitalizedWords names them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;

namespace MelmeTor.Text
{
    public static class StringCapitalizationExtensions
    {
        /// <summary>
        /// Articles, conjunctions and short prepositions that stay lowercase in the middle of a
        /// title; the OrdinalIgnoreCase comparer makes "The", "the" and "THE" all match.
        /// </summary>
        static readonly HashSet<string> IndicatorOfTitleCase = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "for",
            "and",
            "nor",
            "but",
            "or",
            "yet",
            "so",
            "a",
            "an",
            "the",
            "as",
            "at",
            "by",
            "per",
            "to",
            "from",
            "into",
            "on",
            "atop",
            "onto",
            "upon",
            "in",
            "out",
        };

        /// <summary>
        /// Upper and Lower are checked first and exclude the other flags, while Title, Capital and
        /// Sentence can combine. For example, "Hello World" yields Title|Capital but not Sentence,
        /// because "World" is neither sentence-initial nor lowercase. A text with no words reports
        /// Upper, since All on an empty sequence is true.
        /// </summary>
        public static StringCapitalization ToCapitalization(this string text, IEnumerable <string> capitalizedWords)
        {
            var result = default(StringCapitalization);

            if (text.IsUpperCaseText())
                result |= StringCapitalization.Upper;
            else
                if (text.IsLowerCaseText())
                    result |= StringCapitalization.Lower;
                else
                {
                    if (text.IsTitleCaseText(capitalizedWords))
                        result |= StringCapitalization.Title;

                    if (text.IsCapitalizedText())
                        result |= StringCapitalization.Capital;

                    if (text.IsSentenceCaseText(capitalizedWords))
                        result |= StringCapitalization.Sentence;
                }

            return result;
        }

        public static string ApplyCapitalization(this string text, StringCapitalization capitalization)
        {
            return text.ApplyCapitalization(capitalization, Enumerable.Empty <string>());
        }

        /// <summary>
        /// Only the first set bit is applied, in the fixed order Upper, Lower, Capital, Sentence,
        /// Title, so Title|Capital from ToCapitalization is applied as Capital. None returns the
        /// text as it is, and a value with none of these bits throws.
        /// </summary>
        public static string ApplyCapitalization(this string text, StringCapitalization capitalization, IEnumerable <string> capitalizedWords)
        {
            if ((capitalization & StringCapitalization.Upper) != 0)
                return text.ToUpperCaseText();
            else
                if ((capitalization & StringCapitalization.Lower) != 0)
                    return text.ToLowerCaseText();
                else
                    if ((capitalization & StringCapitalization.Capital) != 0)
                        return text.ToCapitalizedText();
                    else
                        if ((capitalization & StringCapitalization.Sentence) != 0)
                            return text.ToSentenceCaseText(capitalizedWords);
                        else
                            if ((capitalization & StringCapitalization.Title) != 0)
                                return text.ToTitleCaseText(capitalizedWords);

            if (capitalization == StringCapitalization.None)
                return text;

            throw new ArgumentOutOfRangeException("capitalization");
        }

        public static bool IsLowerCaseText(this string text)
        {
            return text.Words().All(word => word.IsLowerCase());
        }

        public static bool IsUpperCaseText(this string text)
        {
            // A word counts as upper only if every char is an uppercase letter, an apostrophe, '&'
            // or '-', so a single digit makes the whole text fail.
            return text.Words().All(word => word.IsUpperCase());
        }

        public static bool IsCapitalizedText(this string text)
        {
            var words = text.Words().SplitHyphenatedWords().ToArray();

            bool result = true;
            // Only words made entirely of letters, or containing '&' or '-', are tested; words
            // such as "don't" or "R2" are skipped and can never make the result false.
            foreach (var word in words.Where(word => word.All(ch => char.IsLetter(ch)) || word.Contains('&') || word.Contains('-')))
                result &= word.IsCapitalized();
            return result;
        }

        public static bool IsSentenceCaseText(this string text, IEnumerable < string > capitalizedWords)
        {
            var words = text.Words().SplitHyphenatedWords().ToArray();

            bool result = true;
            // A sentence-initial word must be capitalized. Any other word must be capitalized
            // exactly when capitalizedWords contains its current Text, and lowercase otherwise.
            foreach (var word in words.Where(word => word.All(ch => char.IsLetter(ch)) || word.Contains('&') || word.Contains('-')))
                if (text.IsFirstWordInSentence(word.Range))
                    result &= word.IsCapitalized();
                else
                    result &= (capitalizedWords.Contains(word.Text) && word.IsCapitalized() || !capitalizedWords.Contains(word.Text) && word.IsLowerCase());
            return result;
        }

        /// <summary>
        /// The first and last words must be capitalized even if they are indicator words, unless
        /// they are excluded. For example, "Gone With the Wind" passes: "With" is not in
        /// IndicatorOfTitleCase, so it must be capitalized, and "the" must be lowercase.
        /// </summary>
        public static bool IsTitleCaseText(this string text, IEnumerable <string> capitalizedWords)
        {
            var words = text.Words().SplitHyphenatedWords().ToArray();

            if (words.Length == 0)
                return true;

            var result = true;
            result &= words[0].IsExcludedWord(text) || words[0].IsCapitalized();

            if (words.Length > 1)
                result &= words.Last().IsExcludedWord(text) || words.Last().IsCapitalized();

            if (words.Length > 2)
                for (var index = 1; index < words.Length - 1; index++)
                {
                    var word = words[index];
                    if (!word.IsExcludedWord(text))
                    {
                        if (word.IsTitleCaseIndicator())
                            result &= (capitalizedWords.Contains(word.Text) && word.IsCapitalized() || !capitalizedWords.Contains(word.Text) && word.IsLowerCase());
                        else
                            result &= word.IsCapitalized();
                    }
                }

            return result;
        }

        public static string ToUpperCaseText(this string text)
        {
            // Hyphen splitting is unnecessary here, because uppercasing a whole word gives the
            // same result as uppercasing its parts.
            var words = text.Words().ToArray();

            words.ForEach_DEPRECATED(word => word.SetUpperCase());

            // Starts from the original text and overwrites each word's range in turn, so text
            // between the words (spaces, punctuation) is kept.
            return words.Aggregate(text, (src, word) => word.ReplaceInText(src));
        }

        public static string ToLowerCaseText(this string text)
        {
            var words = text.Words().ToArray();

            words.ForEach_DEPRECATED(word => word.SetLowerCase());

            return words.Aggregate(text, (src, word) => word.ReplaceInText(src));
        }

        public static string ToCapitalizedText(this string text)
        {
            var words = text.Words().SplitHyphenatedWords().ToArray();

            // Uses the same filter as IsCapitalizedText, so skipped words such as "don't" keep
            // their case.
            foreach (var word in words.Where(word => word.All(ch => char.IsLetter(ch)) || word.Contains('&') || word.Contains('-')))
                word.SetCapitalized();

            return words.Aggregate(text, (src, word) => word.ReplaceInText(src));
        }

        public static string ToSentenceCaseText(this string text, IEnumerable <string> capitalizedWords)
        {
            var words = text.Words().SplitHyphenatedWords().ToArray();

            foreach (var word in words.Where(word => word.All(ch => char.IsLetter(ch)) || word.Contains('&') || word.Contains('-')))
                if (text.IsFirstWordInSentence(word.Range) || capitalizedWords.Contains(word.Text))
                    word.SetCapitalized();
                else
                    word.SetLowerCase();

            return words.Aggregate(text, (src, word) => word.ReplaceInText(src));
        }

        /// <summary>
        /// Mirrors IsTitleCaseText. Excluded words are left untouched, and unlike ToCapitalizedText
        /// every other word is changed, including words with digits. For example, "gone with the
        /// wind" becomes "Gone With the Wind".
        /// </summary>
        public static string ToTitleCaseText(this string text, IEnumerable <string> capitalizedWords)
        {
            var words = text.Words().SplitHyphenatedWords().ToArray();

            if (words.Length == 0)
                return text;

            if (!words[0].IsExcludedWord(text))
                words[0].SetCapitalized();

            if (words.Length > 1)
                if (!words.Last().IsExcludedWord(text))
                    words.Last().SetCapitalized();

            if (words.Length > 2)
                for (var index = 1; index < words.Length - 1; index++)
                {
                    var word = words[index];
                    if (!word.IsExcludedWord(text))
                    {
                        if (word.IsTitleCaseIndicator() && !capitalizedWords.Contains(word.Text))
                            word.SetLowerCase();
                        else
                            word.SetCapitalized();
                    }
                }

            return words.Aggregate(text, (src, word) => word.ReplaceInText(src));
        }

        public static IEnumerable<Word> ExcludedWords 
            (this string text, IEnumerable<string> capitalizedWords)
        {
            // Returns unsplit words, so a hyphenated word is judged as a whole, and the array is
            // fully built before it is returned.
            return text.Words()
                .Where(word => word.IsExcludedWord(text))
                .ToArray();
        }

        public static IEnumerable<Word> SplitHyphenatedWords(this IEnumerable<Word> words)
        {
            return new SplitHyphenatedWords(words);
        }
        
        public static bool IsLowerCase(this IEnumerable<char> word)
        {
            // Apostrophes, '&' and '-' pass both this check and IsUpperCase, so "&" alone and an
            // empty sequence each count as both lower and upper.
            return word.All(ch => ch.IsApostrophe() || (char.IsLetter(ch) && char.IsLower(ch)) || ch == '&' || ch == '-');
        }

        public static bool IsUpperCase(this IEnumerable<char> word)
        {
            return word.All(ch => ch.IsApostrophe() || (char.IsLetter(ch) && char.IsUpper(ch)) || ch == '&' || ch == '-');
        }

        public static bool IsCapitalized(this IEnumerable<char> word)
        {
            // The first char must be an uppercase letter and the rest lowercase. A single letter
            // such as "A" is both upper and capitalized, and an empty word counts as capitalized.
            return word.Take(1).IsUpperCase() && word.Skip(1).IsLowerCase();
        }

        public static bool IsUndefined(this IEnumerable<char> word)
        {
            // True for mixed forms such as "McDonald" or "R2"; for "R2", "R" passes the first-char
            // test but "2" is not lowercase.
            return !word.IsLowerCase() && !word.IsUpperCase() && !word.IsCapitalized();
        }

        /// <summary>
        /// A word is excluded if any of these rules matches; only the uppercase-acronym rule
        /// depends on the case of the whole text.
        /// </summary>
        public static bool IsExcludedWord(this Word word, string text)
        {
            var isInUpperCase = text.IsUpperCaseText();

            if (word.IsUndefined())
                return true;

            // Keeps acronyms such as "NASA" unless the whole text is uppercase; one-letter words
            // such as "A" are not excluded by this rule.
            if (!isInUpperCase && word.Range.Length > 1 && word.IsUpperCase())
                return true;

            if (word.Text == "could've")
                return true;

            if (word.Text.Length > 1 && word[0] == 'I' && word[1].IsApostrophe())
                return true;
            
            if (text.IsFirstWordAfterLineBreak(word.Range))
                return true;

            if (text.Substring(word.Range.Start).StartsWith("("))
                return true;

            return false;
        }

        public static bool IsTitleCaseIndicator(this IEnumerable<char> word)
        {
            var text = new string(word.ToArray());
            // The set's comparer makes this lookup case-insensitive, so the word's current case
            // does not matter.
            return IndicatorOfTitleCase.Contains(text);
        }

        public static bool IsFirstWordInSentence(this string text, MelmeTor.Math.Range<int> range)
        {
            var startIndex = range.Start - 1;
            // Walks backwards over whitespace and over punctuation that does not end a sentence;
            // any other char, such as a letter or digit, stops the walk.
            while (startIndex >= 0 && (char.IsPunctuation(text[startIndex]) && !text[startIndex].IsSentenceDelimiter() || char.IsWhiteSpace(text[startIndex])))
                startIndex --;

            // Reaching the start of the text counts as a sentence start, so the text's first word
            // always qualifies.
            return startIndex < 0 || text[startIndex].IsSentenceDelimiter();
        }

        public static bool IsFirstWordAfterLineBreak(this string text, MelmeTor.Math.Range<int> range)
        {
            var startIndex = range.Start - 1;
            // Skips non-line-break whitespace and every kind of punctuation on the way back.
            while (startIndex >= 0 && (char.IsWhiteSpace(text[startIndex]) && !text[startIndex].IsLineBreak() || char.IsPunctuation(text[startIndex])))
                startIndex--;

            // Unlike IsFirstWordInSentence, running off the start returns false, so the text's
            // first word is never "after a line break".
            return startIndex >= 0 && text[startIndex].IsLineBreak();
        }
    }
}
