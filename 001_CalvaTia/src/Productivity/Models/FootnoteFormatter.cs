/*
 * Rebuilds a slide's footnotes from label marks such as "*a". Sync finds the runs in the slide's
 * text that consist only of a label and pairs each with its description taken from a given text.
 * FixNumbers relabels those marks in order. SetFootnoteText writes the list into the placeholder,
 * keeping any text that comes before the first label. The label grammar comes from FootnoteLabel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Models
{
    public class FootnoteFormatter
    {
        public FootnoteFormatter()
        {
            Formatter = new FootnoteLabel();
        }

        /// <summary>
        /// Finds the footnote marks of the slide, the text runs that are a label, and pairs each
        /// with its description in text.
        /// </summary>
        public virtual IEnumerable<Footnote> Sync(Slide slide, string text)
        {
            // Groups are flattened so marks inside grouped shapes are found. A run counts only if
            // its trimmed text is exactly one label match: "*a" qualifies, "see *a" does not.
            var footnotes = slide
                .Shapes.Cast<Shape>().SelectMany(a => a.ReplaceGroupWithChildren())
                .Where(a => a.HasTextFrame.ToBool())
                .SelectMany(a => a.TextFrame2.TextRange.Runs().ToEnumerable(false))
                .Where(a => a.Text.Trim().Length > 0 && a.Text.Trim() == Formatter.RegexLabel.Match(a.Text).Value);

            return All(footnotes, text);
        }

        public virtual IEnumerable<Footnote> All(IEnumerable<TextRange2> footnotes, string text)
        {
            var result = new List<Footnote>();

            foreach (var note in footnotes)
            {
                // The description is the text after this label up to the next label. In "*a foo *b
                // bar", *a gets "foo". Marks need not stand in label order, so each label is looked
                // for in the whole text.
                int length = text.IndexOf(note.Text.Trim());
                // Position of the trimmed label plus the run's raw length. In "*a foo *b bar", *a
                // gives 0 + 2 = 2; the next label is found at 7, so Substring(2, 5) is " foo ".
                length += note.Text.Length;

                var match = Formatter.RegexLabel.Match(text, length);

                // The last label's description runs to the end of the text.
                int next = match.Success ? match.Index : text.Length;
                result.Add(new Footnote(note, text.Substring(length, next - length).Trim()));
            }

            return result;
        }

        public virtual void FixNumbers(IEnumerable<Footnote> footnotes)
        {
            // Labels follow enumeration order, which from Sync is shape order then run order.
            // Writing Label.Text changes the marks on the slide itself.
            var label = Formatter.FirstLabel();

            foreach (var note in footnotes)
            {
                note.Label.Text = label;
                label = Formatter.NextLabel(label);
            }
        }

        public virtual void SetFootnoteText(IEnumerable<Footnote> footnotes, Shape footnotePlaceholder)
        {
            // Each line is "label description", trimmed, so an empty description leaves only the
            // label.
            footnotePlaceholder.TextFrame2.TextRange.Text = ExtraFootnoteText(footnotes, footnotePlaceholder.TextFrame2.TextRange.Text) + string.Join(Environment.NewLine, footnotes.Select(a => string.Format("{0} {1}", a.Label.Text.Trim(), a.Description).Trim()));
        }

        /// <summary>
        /// Keeps the text before the first label, or all of the text if no label is present.
        /// </summary>
        public string ExtraFootnoteText(IEnumerable<Footnote> footnotes, string text)
        {
            string result = text;

            var match = Formatter.RegexLabel.Match(text);

            if (match.Success)
            {
                int position = match.Index;

                while (text[position].IsWhitespace())
                {
                    position++;
                }

                result = text.Substring(0, position);
            }

            // A newline is added only when the kept text is not blank and doesn't already end in
            // whitespace, so the footnote lines start on their own line.
            if (!string.IsNullOrWhiteSpace(result) && !result.Last().IsWhitespace())
            {
                result += Environment.NewLine;
            }

            return result;
        }

        public FootnoteLabel Formatter { get; set; }
    }
}
