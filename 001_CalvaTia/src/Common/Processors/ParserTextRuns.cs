/*
 * Flattens shapes with text frames into clones of their text runs, keeping shape order and run
 * order. Shapes without a frame are skipped, and the sequence is built lazily.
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
    public class ParserTextRuns : MelmeTor.Patterns.Singleton<ParserTextRuns>,
        IItemProcessor,
        IParser
    {
        public IEnumerable<object> Process(IEnumerable<object> items)
        {
            return items
                .Cast<IShape>()
                .Where(shape => shape.HasTextFrame)
                .SelectMany(shape => shape.TextFrame.TextRuns)
                .Select(a => a.Clone());
        }
    }
}
