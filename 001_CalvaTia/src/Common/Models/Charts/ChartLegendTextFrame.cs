/*
 * Builds the read-only text of a chart legend by walking the legend entries of the legend's parent
 * chart, appending one label per entry and recording one text run per label. Every run uses the
 * first font format, so the base class must fill FontFormats before it calls
 * UpdateTextAndTextRuns.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Patterns;
using Range = MelmeTor.Math.Range<int>;

namespace CalvaTia.Common.Models.Charts
{
    public class ChartLegendTextFrame : ChartReadonlyTextFrameBase
    {
        public ChartLegendTextFrame(ChartLegendWrapper legend)
            : base(legend)
        {
        }

        protected override Microsoft.Office.Interop.PowerPoint.ChartFont ChartFont { get { return (Shape as ChartLegendWrapper).Shape.Font; } }

        protected override void UpdateTextAndTextRuns()
        {
            // The entries are read through late binding on the legend's Parent, so a member
            // missing at run time fails only when this line runs.
            dynamic all = Utils.ToDynamic(Utils.ToCast<ChartLegendWrapper>(Shape).Shape.Parent).LegendEntries();
            StringBuilder text = new StringBuilder();
            var runs = new TextRuns(this);
            foreach (var legendEntry in all)
            {
                dynamic label = legendEntry.LegendKey + "■";
                // The range is built from the text length before the label is appended. With
                // labels of lengths 3 and 4, the two runs start at 0 and 3.
                runs.Add(new TextRun(null, this, new Range(text.Length, label.Length), FontFormats.First()));
                text.Append(label);
            }

            Text = text.ToString();
            TextRuns = runs;
        }
    }
}
