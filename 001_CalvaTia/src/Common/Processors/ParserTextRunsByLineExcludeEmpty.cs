/*
 * Splits text runs at text line boundaries and drops the blank pieces. Each resulting TextRun
 * covers the part of one run that lies on one line. Its font format combines that line's format
 * with that run's format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.Text;
using MelmeTor.Math;

namespace CalvaTia.Common.Processors
{
    public class ParserTextRunsByLineExcludeEmpty : MelmeTor.Patterns.Singleton<ParserTextRunsByLineExcludeEmpty>,
        IItemProcessor,
        IParser
    {
        public IEnumerable<object> Process(IEnumerable<object> items)
        {
            return items
                .Cast<IShape>()
                .Where(shape => shape.HasTextFrame)
                .SelectMany(shape => GetTexRunsByTextLines(shape))
                .Where(textRun => textRun.Text.Any(c => !char.IsWhiteSpace(c)));
        }

        static IEnumerable<TextRun> GetTexRunsByTextLines(IShape shape)
        {
            var list = new List<TextRun>();
            var textFrame = shape.TextFrame;
            var textLines = textFrame.TextLines;
            var textRuns = textFrame.TextRuns;
            // Compares every line with every run and keeps the overlaps, ordered by line and then
            // by run. A run spanning two lines yields two pieces, one for its share of each line.
            foreach (var textLine in textLines)
            {
                foreach (var textRun in textRuns)
                {
                    if (Range<int>.Overlaps(textLine.Range, textRun.Range, false))
                    {
                        list.Add(new TextRun(
                            Container.Empty,
                            textFrame,
                            Range<int>.Intersection(textLine.Range, textRun.Range),
                            FontFormat.FromLineAndTextRunFormat(textLine.DataC<FontFormat>(), textRun.DataC<FontFormat>()))
                        );
                    }
                }
            }
            return list;
        }
    }
}
