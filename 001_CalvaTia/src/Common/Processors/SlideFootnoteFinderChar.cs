/*
 * Treats a configured marker character in frame text as the start of a footnote. HasFootnote
 * decides whether a run qualifies, and FootnoteTextRuns returns the footnote span formatted with
 * FootnoteFormat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Math;

namespace CalvaTia.Common.Processors
{
    public partial class SlideFootnoteFinderChar : IFootnoteFinder
    {

        public SlideFootnoteFinderChar(char character, int value)
        {
            Character = character;
            Value = value;
        }


        /// <summary>
        /// The run's own text must contain the marker, but the position tested is the marker's
        /// first occurrence in the whole frame text. That position must be after index 0 and must
        /// pass both the line-break check and the unit check in FootnoteUtils.
        /// </summary>
        public bool HasFootnote(TextRun textRun, float maxFontSize)
        {
            var text = textRun.TextFrame.Text;
            var lastIndexOf = text.IndexOf(Character);
            return textRun.Text.Contains(Character) &&
                lastIndexOf > 0 &&
                !FootnoteUtils.HasLineBreakBeforeIndex(text, new Range<int>(lastIndexOf, 1)) &&
                !FootnoteUtils.HasUnitBeforeIndex(text, lastIndexOf);
        }

        public IEnumerable<TextRun> FootnoteTextRuns(TextRun textRun)
        {
            var footnote = textRun.TextFrame.Text;
            var footnoteStart = footnote.IndexOf(Character);
            if (footnoteStart > 0)
            {
                // The span runs from the first marker to the end of the frame text: "Total* note"
                // gives start 5 and length 6.
                var range = new Range<int>(footnoteStart, footnote.Length - footnoteStart);
                yield return new TextRun(Container.Empty, textRun.TextFrame, range, FootnoteFormat);
            }
        }


        public char Character { get; private set; }

        public int Value { get; private set; }

        public bool IsFooter { get; private set; }
    }
}
