// Stand-in for the host (PowerPoint), not the real interop: a chart's primary category and value axes with
// their titles, gridlines, display unit labels and tick labels. Unless set, the value axis scales itself from
// the series' numbers (from 0, or the lowest negative number, to the highest number, in five major units) and
// the category axis is named by the first series' XValues.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Axes : IEnumerable
    {
        private readonly Chart chart;

        internal Axes(Chart chart)
        {
            this.chart = chart;
        }

        /// <summary>
        /// Always 2 here, and the enumerator yields only the primary category and value axes. In
        /// PowerPoint the count follows the chart: a pie chart has no axes, and a secondary group
        /// adds more.
        /// </summary>
        public int Count { get { return 2; } }

        public IEnumerator GetEnumerator()
        {
            yield return chart.Axis(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
            yield return chart.Axis(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
        }
    }

    public partial class Axis : HostChartBox, IMsoAxis
    {
        internal Axis(Func<bool, IList<Bag>> bags, Chart chart, XlAxisType type) : base(bags, chart)
        {
            Type = type;
        }

        public XlAxisType Type { get; private set; }
        public bool HasTitle { get => Get(false); set => Set(value); }
        public bool HasMajorGridlines { get => Get(false); set => Set(value); }
        public bool HasMinorGridlines { get => Get(false); set => Set(value); }
        public bool HasDisplayUnitLabel { get => Get(false); set => Set(value); }
        public TickLabels TickLabels { get { return Sub("TickLabels", bags => new TickLabels(bags, this)); } }

        public AxisTitle AxisTitle
        {
            get
            {
                if (!HasTitle) throw Error("This axis has no title.");
                return Sub("AxisTitle", bags => new AxisTitle(bags, this));
            }
        }

        public Gridlines MajorGridlines { get { return Lines(HasMajorGridlines, "MajorGridlines"); } }
        public Gridlines MinorGridlines { get { return Lines(HasMinorGridlines, "MinorGridlines"); } }

        Gridlines Lines(bool has, string key)
        {
            if (!has) throw Error("This axis has no " + key + ".");
            return Sub(key, bags => new Gridlines(bags, this));
        }

        public DisplayUnitLabel DisplayUnitLabel
        {
            get
            {
                if (!HasDisplayUnitLabel) throw Error("This axis has no display unit label.");
                return Sub("DisplayUnitLabel", bags => new DisplayUnitLabel(bags, this));
            }
        }

        Chart Chart { get { return (Chart)Owner; } }

        /// <summary>The category names as an array.</summary>
        public object CategoryNames
        {
            get
            {
                var names = State.List("CategoryNames");
                if (names.Count > 0) return Series.ToArray(names.Select(b => b["Value"]));
                var first = new SeriesCollection(Chart).Items.FirstOrDefault();
                return first == null ? Series.ToArray(Enumerable.Empty<object>()) : first.XValues;
            }
            set { Series.Store(State.List("CategoryNames"), value); }
        }

        public double MinimumScale
        {
            // The automatic scale here is the raw data range; values 3 to 47 give 0 to 47.
            // PowerPoint instead rounds an automatic maximum up to a rounder figure such as 50.
            get { return Get(Math.Min(0, Chart.Numbers().DefaultIfEmpty(0).Min())); }
            set { Set(value); }
        }

        public double MaximumScale
        {
            get
            {
                double highest = Chart.Numbers().DefaultIfEmpty(0).Max();
                return Get(highest > MinimumScale ? highest : MinimumScale + 1);
            }
            set { Set(value); }
        }

        /// <summary>
        /// Automatic units here split the range into fifths, so 0 to 47 gives a major unit of 9.4
        /// and a minor unit of 1.88. PowerPoint chooses its own rounder units.
        /// </summary>
        public double MajorUnit { get => Get((MaximumScale - MinimumScale) / 5); set => Set(value); }
        public double MinorUnit { get => Get(MajorUnit / 5); set => Set(value); }

        string IMsoAxis.Name { get { return Get<string>(null, "Name"); } }
        Core.XlAxisType IMsoAxis.Type { get { return (Core.XlAxisType)Type; } }
        GridLines IMsoAxis.MajorGridlines { get { return MajorGridlines; } }
        GridLines IMsoAxis.MinorGridlines { get { return MinorGridlines; } }
        IMsoDisplayUnitLabel IMsoAxis.DisplayUnitLabel { get { return DisplayUnitLabel; } }
        IMsoBorder IMsoAxis.Border { get { return Border; } }
        IMsoChartFormat IMsoAxis.Format { get { return Format; } }
        IMsoTickLabels IMsoAxis.TickLabels { get { return TickLabels; } }
    }

    /// <summary>The axis title's text is the text of its Format.TextFrame2.</summary>
    public partial class AxisTitle : HostChartBox
    {
        internal AxisTitle(Func<bool, IList<Bag>> bags, object axis) : base(bags, axis) { }

        public string Text { get { return Format.TextFrame2.TextRange.Text; } set { Format.TextFrame2.TextRange.Text = value; } }
        public string Caption { get { return Text; } set { Text = value; } }
        public XlChartElementPosition Position { get => Get(XlChartElementPosition.xlChartElementPositionAutomatic); set => Set(value); }
        public ChartFont Font { get { return Sub("Font", bags => new ChartFont(bags, this)); } }
        public ChartFillFormat Fill { get { return new ChartFillFormat(Format.Fill); } }
    }

    public partial class DisplayUnitLabel : HostChartBox, IMsoDisplayUnitLabel
    {
        internal DisplayUnitLabel(Func<bool, IList<Bag>> bags, object axis) : base(bags, axis) { }

        public string Text { get => Get(""); set => Set(value); }
        public string Caption { get { return Text; } set { Text = value; } }
        public XlChartElementPosition Position { get => Get(XlChartElementPosition.xlChartElementPositionAutomatic); set => Set(value); }
        public ChartFont Font { get { return Sub("Font", bags => new ChartFont(bags, this)); } }
        public ChartFillFormat Fill { get { return new ChartFillFormat(Format.Fill); } }

        IMsoBorder IMsoDisplayUnitLabel.Border { get { return Border; } }
        IMsoChartFormat IMsoDisplayUnitLabel.Format { get { return Format; } }
    }

    public partial class Gridlines : HostChartPart, GridLines
    {
        internal Gridlines(Func<bool, IList<Bag>> bags, object axis) : base(bags, axis) { }

        public string Name { get => Get<string>(); set => Set(value); }

        IMsoBorder GridLines.Border { get { return Border; } }
        IMsoChartFormat GridLines.Format { get { return Format; } }
    }

    public partial class TickLabels : HostObject, IMsoTickLabels
    {
        internal TickLabels(Func<bool, IList<Bag>> bags, object axis) : base(bags, axis) { }

        public object Parent { get { return Owner; } }
        public ChartFont Font { get { return Sub("Font", bags => new ChartFont(bags, this)); } }

        object IMsoTickLabels.AutoScaleFont { get { return Get<object>(null, "AutoScaleFont"); } }
        int IMsoTickLabels.Depth { get { return Get(1, "Depth"); } }
        Core.ChartFont IMsoTickLabels.Font { get { return Font; } }
        IMsoChartFormat IMsoTickLabels.Format { get { return Sub("Format", bags => new ChartFormat(bags, this)); } }
        bool IMsoTickLabels.MultiLevel { get { return Get(false, "MultiLevel"); } }
        string IMsoTickLabels.Name { get { return Get<string>(null, "Name"); } }
        string IMsoTickLabels.NumberFormat { get { return Get("General", "NumberFormat"); } }
        bool IMsoTickLabels.NumberFormatLinked { get { return Get(false, "NumberFormatLinked"); } }
        object IMsoTickLabels.NumberFormatLocal { get { return Get<object>("General", "NumberFormatLocal"); } }
        int IMsoTickLabels.Offset { get { return Get(0, "Offset"); } }
        int IMsoTickLabels.ReadingOrder { get { return Get(0, "ReadingOrder"); } }
    }
}
