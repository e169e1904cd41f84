/*
 * Detects a punctuation mark followed by a space. The extension HasPunctuationWhitespace checks
 * this at a given index against PUNCTUATIONS, and Process collects ParseShape output eagerly into
 * an array.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.Text;

namespace CalvaTia.Common.Processors
{
    public partial class ParserPunctuationWhitespace : MelmeTor.Patterns.Singleton<ParserPunctuationWhitespace>,
        IItemProcessor,
        IParser
    {
        /// <summary>
        /// These are the marks checked by HasPunctuationWhitespace; the list holds only the colon.
        /// </summary>
        public static readonly char[] PUNCTUATIONS = new char[] {':'};

        public IEnumerable<object> Process(IEnumerable<object> items)
        {
            return items.Cast<IShape>()
                .SelectMany(shape => ParseShape(shape))
                .ToArray();
        }

        public IEnumerable<object> ParseShape(IShape shape)
        {
            if(shape is IPicture)
            {
                yield break;
            }
            var text = shape.TextFrame.Text;
            yield break;
        }
    }

    public static class ParserPunctuationWhitespaceExtensions
    {
        /// <summary>
        /// Returns true when a listed mark sits at index and a space at index + 1. For "Note: x",
        /// index 4 gives true and index 3 gives false.
        /// </summary>
        public static bool HasPunctuationWhitespace(this string text, int index)
        {
            return ParserPunctuationWhitespace.PUNCTUATIONS.Any(p => text.HasCharAt(p, index)) && text.HasCharAt(' ', index + 1);
        }
    }
}
