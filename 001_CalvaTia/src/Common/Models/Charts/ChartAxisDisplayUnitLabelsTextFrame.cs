/*
 * Read-only text frame for a display-unit label, whose text is the label's Text and which has one
 * run covering all of it.
 */
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Math;

namespace CalvaTia.Common.Models.Charts
{
    public class ChartAxisDisplayUnitLabelsTextFrame : ChartReadonlyTextFrameBase
    {
        public ChartAxisDisplayUnitLabelsTextFrame(ChartAxisDisplayUnitLabelWrapper label)
            : base(label)
        {
        }

        protected override ChartFont ChartFont
        {
            get { return (Shape as ChartAxisDisplayUnitLabelWrapper).Shape.Font; }
        }

        protected override void UpdateTextAndTextRuns()
        {
            Text = (Shape as ChartAxisDisplayUnitLabelWrapper).Shape.Text;
            // FontFormats.First() throws InvalidOperationException if no font format exists, and
            // empty label text gives a single zero-length run.
            TextRuns = new[]
            {
                new TextRun(null, this, new Range<int>(0, Text.Length), FontFormats.First())
            };
        }
    }
}
