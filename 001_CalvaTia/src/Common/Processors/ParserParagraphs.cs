/*
 * Flattens shapes into clones of their text-frame paragraphs, in shape order and then paragraph
 * order. Shapes without a text frame add nothing, and an item that is not an IShape makes Cast
 * throw when the sequence is enumerated.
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
    public class ParserParagraphs : MelmeTor.Patterns.Singleton<ParserParagraphs>,
        IItemProcessor,
        IParser
    {
        public IEnumerable<object> Process(IEnumerable<object> items)
        {
            return items
                .Cast<IShape>()
                .Where(shape => shape.HasTextFrame)
                .SelectMany(shape =>
                    shape.TextFrame.Paragraphs.Select(a => a.Clone()));
        }
    }
}
