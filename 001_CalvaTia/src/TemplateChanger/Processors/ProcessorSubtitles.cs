/*
 * Folds a subtitle into the slide title after a transformation. From the non-null After shapes it
 * takes the first title placeholder and the first non-title body placeholder above Y 100, appends
 * the subtitle text to the title after two Unix newlines, sets font sizes for title, separator and
 * subtitle ranges, bolds the subtitle part and deletes the subtitle shape. Nothing changes unless
 * both shapes are found.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Text;
using MelmeTor.Model;

namespace CalvaTia.TemplateChanger.Processors
{
    public class ProcessorSubtitles : ProcessorBase
    {
        public ProcessorSubtitles(Container container)
            : base(container)
        {
        }

        public override void ProcessAfterCore(IEnumerable<Transformation<IShape>> transforms)
        {
            var shapes = transforms.Where(a => a.After.IsNotNull()).Select(a => a.After);
            var title = GetTitle(shapes);
            var subtitle = GetSubtitle(shapes);

            if (title.IsNotNull() && subtitle.IsNotNull())
            {
                MergeTitleWithSubtitle(title, subtitle);
                subtitle.Delete();
            }
        }

        private IShape GetTitle(IEnumerable<IShape> a)
        {
            return a.FirstOrDefault(a1 => a1.IsTitlePlaceholder());
        }

        private IShape GetSubtitle(IEnumerable<IShape> a)
        {
            // Only a body placeholder with Y below 100 counts as a subtitle; one at Y 100 or
            // greater is ignored.
            return a.FirstOrDefault(a1 => a1.IsBodyPlaceholder() && a1.IsTitlePlaceholder() == false && a1.Position.Y < 100.0f);
        }

        public void MergeTitleWithSubtitle(IShape title, IShape subtitle)
        {
            // Both lengths are read before the title text is extended, so they mark where the
            // original title ends and how long the appended subtitle is.
            var charLengthTitle = title.TextFrame.Text.Length;
            var charLengthSubtitle = subtitle.TextFrame.Text.Length;
            title.TextFrame.Text += Environment.NewLineUnix + Environment.NewLineUnix + subtitle.TextFrame.Text;
            title.TextFrame.SetFontSize(Range<int>.Create(0, charLengthTitle), 14.0f);
            // This two-character range starts right after the original title and covers the
            // inserted separator, which gets the small size of 8 points.
            title.TextFrame.SetFontSize(Range<int>.Create(charLengthTitle, 2), 8.0f);
            // Starting at the title length plus 2 aligns the subtitle range: for a
            // 10-character title, the subtitle text begins at index 12, and this range starts at
            // 12.
            title.TextFrame.SetFontSize(Range<int>.Create(charLengthTitle + 2, charLengthSubtitle), 18.0f);
            title.TextFrame.SetFontEmphasis(Range<int>.Create(charLengthTitle + 2, charLengthSubtitle), FontEmphasis.Bold);
        }
    }
}
