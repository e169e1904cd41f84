/*
 * Finds hyphenated words in shape text. ParseShape visits each '-' in a frame's text and yields a
 * TextRun covering the word around it plus any separators that follow, and Process flattens these
 * runs over many shapes. CreateHyphenatedWords gathers the distinct hyphenated words across
 * shapes, split into their parts, and PreprocessedHyphenatedWords reads a string[][] back from the
 * enclosing PresentationWrapper under this type's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor.Text;
using MelmeTor.Model;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Processors
{
    public partial class ParserHyphenation : MelmeTor.Patterns.Singleton<ParserHyphenation>,
        IItemProcessor,
        IParser
    {
        public IEnumerable<object> Process(IEnumerable<object> items)
        {
            return items.Cast<IShape>()
                .SelectMany(shape => ParseShape(shape));
        }

        public IEnumerable<object> ParseShape(IShape shape)
        {
            if (!shape.HasTextFrame)
            {
                yield break;
            }
            var text = shape.TextFrame.Text;
            for(int i = text.IndexOf('-', 0); i >= 0; i = text.IndexOf('-', i+1))
            {
                var index = FindNonSeparatorCharBackwards(i, text);
                var length = FindNonSeparatorCharForwards(i+1, text)-index;
                // A run is yielded only when the word starts after position 0, so a hyphenated
                // word at the very start of the frame text yields nothing.
                if(index > 0)
                {
                    yield return new TextRun(Container.Empty, shape.TextFrame, new MelmeTor.Math.Range<int>(index, length));
                }
            }
        }
        /// <summary>
        /// Walks left from a over separators, then over the word, and returns the word's first
        /// index; the result is 0 when the word reaches the start of the text.
        /// </summary>
        private static int FindNonSeparatorCharBackwards(int a, string text)
        {
            int index = a;
            for (; index >= 0 && text[index].IsWordSeparator(); index--) ;
            for (; index >= 0 && !text[index].IsWordSeparator(); index--) ;
            return index + 1;
        }
        /// <summary>
        /// Walks right from a to the end of the word, then past trailing separators, and returns an
        /// exclusive end index of at most text.Length.
        /// </summary>
        private static int FindNonSeparatorCharForwards(int a, string text)
        {
            int index = a;
            for (; index < text.Length && !text[index].IsWordSeparator(); index++) ;
            for (; index < text.Length && text[index].IsWordSeparator(); index++) ;
            return index;
        }
        public static string[][] PreprocessedHyphenatedWords(IShape shape)
        {
            return (shape as TreeNode).ParentOfType<PresentationWrapper>().ConsumerContexts[typeof(ParserHyphenation)] as string[][];
        }
 
        public static object CreateHyphenatedWords(IEnumerable<IShape> shapes)
        {
            // Comparison ignores case under the current culture, so differently cased spellings of
            // one word keep only the first one added.
            var results = new HashSet<String>(StringComparer.CurrentCultureIgnoreCase);
            foreach(var shape in shapes.Where(a=>a.HasTextFrame && !String.IsNullOrEmpty(a.TextFrame.Text)))
            {
                var words = shape.TextFrame.Text.Words().ToArray();
                for (int i = 0; i < words.Length; i++)
                {
                    var currentWord = words[i];
                    // A word counts when it is hyphenated, holds at least one letter, and does not
                    // begin at the first character of any text line.
                    if (currentWord.IsHyphenatedWord() &&
                        currentWord.Any(char.IsLetter) &&
                        !shape.TextFrame.TextLines.Any(t => t.FirstCharIndex == currentWord.FirstCharIndex))
                    {
                        results.Add(currentWord.Text);
                    }
                }
            }
            // Splits each word on '-' and puts the words with the most parts first: "re-co-op"
            // gives three parts and comes before "co-op" with two.
            return results.Select(a => a.Split('-')).OrderByDescending(a => a.Count()).ToArray();
        }
    }
}
