/*
 * Helpers that split text into Word objects, rewrite a Word's letter case in place, and splice its
 * Text back into a string at its Range. Case changes edit Word.Text and leave Range unchanged, so
 * splicing only lines up while the text keeps its length.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Math;

namespace MelmeTor.Text
{
    public static class WordExtensions
    {
        public static IEnumerable <Word> Words(this string text) 
            => new Words(text);

        public static bool IsWordSeparator(this char c) 
            => char.IsWhiteSpace(c) || char.IsPunctuation(c) && !c.IsApostrophe() && c != '&' && c != '-' || c == '\u00A0' || c == '\u2502';

        public static string ReplaceInText(this Word word, string text) 
            => text.Substring(0, word.Range.Start) + word.Text + text.Substring(word.Range.End);

        public static void SetLowerCase(this Word word) 
            => word.Text = word.Text.ToLower();

        public static void SetUpperCase(this Word word) 
            => word.Text = word.Text.ToUpper();
        
        /// <summary>
        /// One-char words are just uppercased; longer ones get an uppercase first char and
        /// lowercase rest, so "mcDONALD" becomes "Mcdonald".
        /// </summary>
        public static void SetCapitalized(this Word word)
        {
            if (word.Range.Length > 1)
                word.Text = char.ToUpper(word[0]) + word.Text.Substring(1).ToLower();
            else
                word.SetUpperCase();
        }

        public static bool IsHyphenatedWord(this Word word)
        {
            var text = word.Text;

            // Rejects an empty word, a leading or trailing hyphen, and a "--" dash: "well-known"
            // is true, while "-x" and "a--b" are false.
            if (text.Length == 0)
                return false;
            else if (text[0] == '-')
                return false;
            else if (text[text.Length - 1] == '-')
                return false;
            else
                return text.Contains('-') && !text.Contains("--");
        }

        public static IEnumerable<Word> SplitHyphenatedWord(this Word word)
        {
            return new SplitHyphenatedWord(word);
        }
    }
}
