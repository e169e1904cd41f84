using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Processors
{
    /// <summary>
    /// Splits shapes into their footnote runs: the marks in the slide text (superscript numbers,
    /// '*') and the footnote texts in the footer (small runs that begin with a number). Each run's
    /// data is a <see cref="Footnote"/>.
    /// </summary>
    public class ParserFootnotes : MelmeTor.Patterns.Singleton<ParserFootnotes>,
        IItemProcessor,
        IParser
    {
        private static readonly IFootnoteFinder[] Finders =
        {
            new FooterFootnoteFinderBulletNumbered(),
            new FooterFootnoteFinderRegexSuperscript(@"(\d+)"),
            new FooterFootnoteFinderRegex(@"^\s*(\d+)[\.\)]?\s", false),
            new SlideFootnoteFinderRegex(@"(\d+)"),
            new SlideFootnoteFinderChar('*', 1),
        };

        public IEnumerable<object> Process(IEnumerable<object> items)
        {
            var shapes = items.Cast<IShape>().ToArray();
            var maxFontSize = MaxFooterFontSize(shapes);
            return shapes.SelectMany(shape => ParseShape(shape, maxFontSize)).ToArray();
        }

        /// <summary>
        /// The runs of the shape that the first finder taking them reports; each run is reported once.
        /// </summary>
        public IEnumerable<TextRun> ParseShape(IShape shape, float maxFontSize)
        {
            if (!shape.HasTextFrame)
                yield break;
            foreach (var textRun in shape.TextFrame.TextRuns)
            {
                var finder = Finders.FirstOrDefault(f => f.HasFootnote(textRun, maxFontSize));
                if (finder == null)
                    continue;
                foreach (var footnote in finder.FootnoteTextRuns(textRun))
                    yield return footnote;
            }
        }

        /// <summary>
        /// The context the footnote check needs from the whole presentation: the largest font size
        /// footer text may have, just below the size that holds the most characters (the body text).
        /// </summary>
        public static object UpdateFootnotes(IEnumerable<IShape> shapes)
        {
            return MaxFooterFontSize(shapes);
        }

        public static float MaxFooterFontSize(IEnumerable<IShape> shapes)
        {
            var sizes = shapes.Where(s => s.HasTextFrame)
                .SelectMany(s => s.TextFrame.TextRuns)
                .Where(r => r.Data is FontFormat)
                .GroupBy(r => r.DataC<FontFormat>().Size, r => r.Range.Length)
                .Select(g => new { Size = g.Key, Characters = g.Sum() })
                .OrderByDescending(g => g.Characters)
                .ThenByDescending(g => g.Size)
                .ToArray();
            return sizes.Length == 0 ? 0f : sizes[0].Size - 1f;
        }
    }
}
