/*
 * Scans a shape's text word by word and yields each hyphenated word found at a word start, checked
 * against words preprocessed once per shape. Shapes without a text frame yield nothing.
 */
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Text;

namespace CalvaTia.Common.Processors
{
    public partial class ParserHyphenation : MelmeTor.Patterns.Singleton<ParserHyphenation>, IItemProcessor, IParser
    {
        #region Public Methods

        public IEnumerable<object> Process(IShape shape)
        {
            if (shape.HasTextFrame)
            {
                // Computed once and reused for every lookup in this shape.
                var preprocessedHyphenatedWords = PreprocessedHyphenatedWords(shape);

                string text = shape.TextFrame.Text;

                // After each pass the loop calls IndexOfNextWordInText, so the moves the body
                // makes to startWord are the starting point for that search.
                for (int startWord = 0; startWord < text.Length; startWord = IndexOfNextWordInText(startWord, text))
                {
                    // Positions on a separator are not checked for a hyphenated word.
                    if (!WordExtensions.IsWordSeparator(text[startWord]))
                    {
                        var hyphenatedWord = shape.FindHyphenatedWordAt(startWord, preprocessedHyphenatedWords);

                        if (!ReferenceEquals(hyphenatedWord, null))
                        {
                            // Jumping to the hyphenated word's end before the loop advance keeps
                            // its inner fragments from being examined again as separate words.
                            startWord = hyphenatedWord.Range.End;
                            yield return hyphenatedWord;
                        }
                        else
                        {
                            // Steps past the current character so the next-word search starts
                            // after it.
                            ++startWord;
                        }
                    }
                }
            }
        }

        #endregion Public Methods
    }
}
