/*
 * Finds numbers in shape text using the number conventions of each run's language. A run's font
 * language selects a CultureInfo, and that culture's group and decimal separators configure a new
 * NumberFormatParser at each digit or sign. Each match becomes a TextRun in frame coordinates that
 * carries the parser that matched it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Math;
using MelmeTor.Extensions;
using Microsoft.Office.Core;
using System.Globalization;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Processors
{
    public class ParserNumberFormat : MelmeTor.Patterns.Singleton<ParserNumberFormat>,
        IItemProcessor,
        IParser
    {
        /// <summary>
        /// Resolves a culture for each language ID through CreateCultureInfoSafe.
        /// </summary>
        private Cache<MsoLanguageID, CultureInfo> cultures = new Cache<MsoLanguageID, CultureInfo>(CreateCultureInfoSafe);

        public IEnumerable<object> Process(IEnumerable<object> items)
        {
            return items.Cast<IShape>()
                .SelectMany(shape => ParseShape(shape));
        }

        public IEnumerable<object> ParseShape(object item)
        {
            var shape = item as IShape;
            var results = new List<TextRun>();
            if (shape.HasTextFrame)
            {
                foreach (var textRun in shape.TextFrame.TextRuns)
                {
                    var text = textRun.Text;
                    var culture = cultures[textRun.DataC<FontFormat>().LanguageID];
                    for (int i = 0; i < text.Length; i++)
                    {
                        var c = text[i];
                        if(c.IsDigit() || c.IsSign())
                        {
                            var parser = CreateNumberFormatParser(culture);
                            // Parse returns the matched length counted from i. If it returns 5 at
                            // i = 2 in a run that starts at 10, the result has start 12 and length
                            // 5, and i moves to 7, which the loop's increment turns into 8.
                            int length = parser.Parse(text, i);
                            if (length > 0)
                            {
                                results.Add(new TextRun(Container.Empty, shape.TextFrame, new Range<int>(textRun.Range.Start + i, length), parser));
                                i += length;
                            }
                        }
                    }
                }
            }
            return results;
        }

        private NumberFormatParser CreateNumberFormatParser(CultureInfo culture)
        {
            return new NumberFormatParser()
            {
                Separator = culture.NumberFormat.NumberGroupSeparator.First(),
                Decimal = culture.NumberFormat.NumberDecimalSeparator.First(),
            };
        }

        public static CultureInfo CreateCultureInfoSafe(MsoLanguageID lng)
        {
            // Passing false ignores the user's regional overrides, so separators follow the
            // culture's defaults. A language ID that cannot be turned into a culture throws, and
            // the method falls back to US English.
            try
            {
                return new CultureInfo((int)lng, false);
            }
            catch
            {
                return new CultureInfo((int)MsoLanguageID.msoLanguageIDEnglishUS, false);
            }
        }
    }
}
