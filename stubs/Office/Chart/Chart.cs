// Stand-in for the host (PowerPoint), not the real interop: a chart shape's chart, kept in the shape's state.
// A chart has a chart area, a plot area, a primary category and value axis, its series and, when switched on,
// a title, a legend and a data table. Nothing is laid out: a part's box is what was set (the chart area
// defaults to the shape's size).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class Chart : HostObject
    {
        internal Chart(Func<bool, IList<Bag>> bags, object shape) : base(bags, shape) { }

        /// <summary>The chart's shape.</summary>
        public object Parent { get { return Owner; } }
        public XlChartType ChartType { get => Get(XlChartType.xlColumnClustered); set => Set(value); }
        public string AlternativeText { get => Get(""); set => Set(value); }
        public bool AutoScaling { get => Get(false); set => Set(value); }
        public bool HasTitle { get => Get(false); set => Set(value); }
        public bool HasLegend { get => Get(false); set => Set(value); }
        public bool HasDataTable { get => Get(false); set => Set(value); }
        public bool HasPivotFields { get => Get(false); }
        public bool ShowAllFieldButtons { get => Get(false); set => Set(value); }
        public bool ShowAxisFieldButtons { get => Get(false); set => Set(value); }
        public bool ShowLegendFieldButtons { get => Get(false); set => Set(value); }
        public bool ShowReportFilterFieldButtons { get => Get(false); set => Set(value); }
        public bool ShowValueFieldButtons { get => Get(false); set => Set(value); }
        public bool ShowDataLabelsOverMaximum { get => Get(false); set => Set(value); }

        public ChartArea ChartArea { get { return Sub("ChartArea", bags => new ChartArea(bags, this)); } }
        public PlotArea PlotArea { get { return Sub("PlotArea", bags => new PlotArea(bags, this)); } }

        public ChartTitle ChartTitle
        {
            get
            {
                if (!HasTitle) throw Error("This object has no title.");
                return Sub("ChartTitle", bags => new ChartTitle(bags, this));
            }
        }

        public Legend Legend
        {
            get
            {
                if (!HasLegend) throw Error("This object has no legend.");
                return Sub("Legend", bags => new Legend(bags, this));
            }
        }

        public DataTable DataTable
        {
            get
            {
                if (!HasDataTable) throw Error("This object has no data table.");
                return Sub("DataTable", bags => new DataTable(bags, this));
            }
        }

        /// <summary>Without a type the Axes collection, else the primary category or value axis.</summary>
        public object Axes(object Type = null, XlAxisGroup AxisGroup = XlAxisGroup.xlPrimary)
        {
            if (Type == null || Type is Missing) return new Axes(this);
            return Axis((XlAxisType)System.Convert.ToInt32(Type), AxisGroup);
        }

        internal Axis Axis(XlAxisType type, XlAxisGroup group)
        {
            if (group != XlAxisGroup.xlPrimary || (type != XlAxisType.xlCategory && type != XlAxisType.xlValue))
                throw Error("Unable to get the Axes property of the Chart class.");
            return Sub("Axis" + (int)type, bags => new Axis(bags, this, type));
        }

        /// <summary>Without an index the SeriesCollection, else one series by 1-based position or name.</summary>
        public object SeriesCollection(object Index = null)
        {
            var all = new SeriesCollection(this);
            return Index == null || Index is Missing ? (object)all : all.Item(Index);
        }

        /// <summary>Shapes drawn on the chart.</summary>
        public Shapes Shapes
        {
            get { Bag chart = State; return new Shapes(chart.ViewOf(() => new ChartSheet(chart, this, ((Shape)Owner).Sheet))); }
        }

        /// <summary>All values of all series that are numbers.</summary>
        internal IEnumerable<double> Numbers()
        {
            return new SeriesCollection(this).Items.SelectMany(s => s.Points())
                .Where(v => v is double || v is float || v is decimal || v is int || v is long || v is short || v is byte)
                .Select(v => System.Convert.ToDouble(v));
        }
    }

    /// <summary>The chart as the sheet its shapes are on; it belongs to the presentation of the chart's shape.</summary>
    internal sealed class ChartSheet : HostSheet
    {
        private readonly HostSheet sheet;

        internal ChartSheet(Bag chart, Chart parent, HostSheet sheet) : base(chart, parent)
        {
            this.sheet = sheet;
        }

        internal override _Presentation PresentationOf { get { return sheet.PresentationOf; } }
        internal override _Master DesignMaster { get { return sheet.DesignMaster; } }
    }

    public partial class ChartArea : HostChartBox
    {
        internal ChartArea(Func<bool, IList<Bag>> bags, object chart) : base(bags, chart) { }

        public string Name { get => Get<string>(); set => Set(value); }
        public ChartFillFormat Fill { get { return new ChartFillFormat(Format.Fill); } }

        Core.Shape ChartShape { get { return ((Chart)Owner).Parent as Core.Shape; } }

        /// <summary>The chart area fills its shape unless sized otherwise.</summary>
        public override double Width { get => Get<double>(ChartShape == null ? 0 : ChartShape.Width); set => Set(value); }
        public override double Height { get => Get<double>(ChartShape == null ? 0 : ChartShape.Height); set => Set(value); }
    }

    public partial class PlotArea : HostChartBox
    {
        internal PlotArea(Func<bool, IList<Bag>> bags, object chart) : base(bags, chart) { }

        public string Name { get => Get<string>(); set => Set(value); }
        public ChartFillFormat Fill { get { return new ChartFillFormat(Format.Fill); } }
    }

    /// <summary>The title's text is the text of its Format.TextFrame2.</summary>
    public partial class ChartTitle : HostChartBox
    {
        internal ChartTitle(Func<bool, IList<Bag>> bags, object chart) : base(bags, chart) { }

        public string Name { get => Get<string>(); set => Set(value); }
        public string Text { get { return Format.TextFrame2.TextRange.Text; } set { Format.TextFrame2.TextRange.Text = value; } }
        public string Caption { get { return Text; } set { Text = value; } }
        public object HorizontalAlignment { get => Get<object>((int)XlConstants.xlCenter); set => Set(ChartBorder.Number(value)); }
        public object VerticalAlignment { get => Get<object>((int)XlConstants.xlCenter); set => Set(ChartBorder.Number(value)); }
        public bool Shadow { get => Get(false); set => Set(value); }
        public ChartFont Font { get { return Sub("Font", bags => new ChartFont(bags, this)); } }
        public ChartFillFormat Fill { get { return new ChartFillFormat(Format.Fill); } }
    }

    public partial class Legend : HostChartBox
    {
        internal Legend(Func<bool, IList<Bag>> bags, object chart) : base(bags, chart) { }

        public string Name { get => Get<string>(); set => Set(value); }
        public bool IncludeInLayout { get => Get(true); set => Set(value); }
        public bool Shadow { get => Get(false); set => Set(value); }
        public ChartFont Font { get { return Sub("Font", bags => new ChartFont(bags, this)); } }
        public ChartFillFormat Fill { get { return new ChartFillFormat(Format.Fill); } }
    }

    public partial class DataTable : HostChartPart
    {
        internal DataTable(Func<bool, IList<Bag>> bags, object chart) : base(bags, chart) { }

        public ChartFont Font { get { return Sub("Font", bags => new ChartFont(bags, this)); } }
    }
}
