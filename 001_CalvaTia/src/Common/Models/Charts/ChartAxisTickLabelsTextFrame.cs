/*
 * Builds read-only text for an axis's tick labels. A category axis uses the chart's category
 * names, and a value axis gets values generated from its scale. A category axis without names, or
 * any other axis type, leaves Text and TextRuns as they were. Labels are joined by a separator,
 * and each label gets its own run with the first font format, so runs never cover separators. The
 * _labels list is scratch state that each build clears and then fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Math;

namespace CalvaTia.Common.Models.Charts
{
    public class ChartAxisTickLabelsTextFrame : ChartReadonlyTextFrameBase
    {
        public ChartAxisTickLabelsTextFrame(ChartAxisWrapper axis)
            : base(axis)
        {
        }

        private readonly List<string> _labels = new List<string>();

        /// <summary>
        /// Three characters: a vertical bar between two no-break spaces (U+00A0).
        /// </summary>
        private static readonly string Separator = char.ConvertFromUtf32(0xa0) + "│" + char.ConvertFromUtf32(0xa0);

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected override ChartFont ChartFont
        {
            get { return (Shape as ChartAxisWrapper).Shape.TickLabels.Font; }
        }

        protected override void UpdateTextAndTextRuns()
        {
            var axis = (Shape as ChartAxisWrapper).Shape;
            // Both conditions are needed; a category axis whose chart reports no category names
            // falls through both branches.
            if (axis.Type == XlAxisType.xlCategory && (axis.Parent as Chart).HasAxisCategoryNames())
            {
                BuildCategoryLabels(axis);
            }
            else if (axis.Type == XlAxisType.xlValue)
            {
                BuildValueLabels(axis);
            }
        }

        private void BuildCategoryLabels(dynamic axis)
        {
            _labels.Clear();

            var labels = axis.CategoryNames as Array;
            // The array from CategoryNames is walked by its own bounds because it need not start
            // at zero.
            for (var i = labels.GetLowerBound(0); i <= labels.GetUpperBound(0); i++)
            {
                _labels.Add(labels.GetValue(i).ToString());
            }

            BuildText();
        }

        private void BuildValueLabels(dynamic axis)
        {
            _labels.Clear();

            double minimum = axis.MinimumScale;
            double maximum = axis.MaximumScale;
            double majorUnit = axis.MajorUnit;

            // Values run from minimum up to maximum in major-unit steps, e.g. 0, 20, 40, 60, 80,
            // 100 for a 0 to 100 scale with unit 20. Each value is computed from the minimum and a
            // small tolerance keeps the last step despite rounding; a zero or negative major unit
            // gives no labels.
            var value = minimum;
            var step = 0;
            while (majorUnit > 0 && value <= maximum + majorUnit * 1e-9)
            {
                // ToString uses the current culture, so decimal separators follow the user's
                // settings.
                _labels.Add(value.ToString());
                value = minimum + ++step * majorUnit;
            }

            BuildText();
        }

        private void BuildText()
        {
            var text = new StringBuilder();
            var textRuns = new TextRuns(this);
            foreach (var label in _labels)
            {
                // The separator goes only between labels, never before the first one.
                if (text.Length > 0)
                {
                    text.Append(Separator);
                }

                // A run starts at the text length before its label is appended; for labels "A" and
                // "BB" the runs are (0, 1) and (4, 2), since the separator is three characters
                // long.
                textRuns.Add(new TextRun(null, this, new Range<int>(text.Length, label.Length),
                    FontFormats.First()));

                text.Append(label);
            }

            Text = text.ToString();
            TextRuns = textRuns;
        }
    }
}
