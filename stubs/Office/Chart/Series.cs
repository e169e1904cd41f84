// Stand-in for the host (PowerPoint), not the real interop: a chart's series with their values, data labels
// (one per value), trendlines and error bars, kept in the chart's state. Values read back as arrays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class SeriesCollection : HostCollection<Series>
    {
        private readonly Chart chart;

        internal SeriesCollection(Chart chart) : base(chart)
        {
            this.chart = chart;
        }

        internal override IList<Series> Items
        {
            get { return chart.State.List("Series").Select(b => b.ViewOf(() => new Series(b, chart))).ToList(); }
        }

        internal override string NameOf(Series item) { return item.Name; }

        public Series Item(object Index) { return At(Index); }

        public Series NewSeries()
        {
            var bag = new Bag { { "Name", "Series" + (Count + 1) } };
            chart.State.List("Series").Add(bag);
            return bag.ViewOf(() => new Series(bag, chart));
        }
    }

    public partial class Series : HostChartPart, IMsoSeries
    {
        internal Series(Bag bag, Chart chart) : base(write => new[] { bag }, chart)
        {
            bag.Views[typeof(Series)] = this;
        }

        public string Name { get => Get(""); set => Set(value); }
        public ChartFillFormat Fill { get { return new ChartFillFormat(Format.Fill); } }

        /// <summary>The values: set from any array, read back as an array.</summary>
        public object Values { get { return ToArray(Points()); } set { Store(State.List("Values"), value); } }
        public object XValues { get { return ToArray(State.List("XValues").Select(b => b["Value"])); } set { Store(State.List("XValues"), value); } }

        internal IEnumerable<object> Points()
        {
            return State.List("Values").Select(b => b["Value"]);
        }

        internal static Array ToArray(IEnumerable<object> items)
        {
            return items.ToArray();
        }

        internal static void Store(List<Bag> list, object values)
        {
            list.Clear();
            var array = values as Array;
            if (array == null && values != null) array = new[] { values };
            if (array != null)
                list.AddRange(array.Cast<object>().Select(v => new Bag { { "Value", v } }));
        }

        public bool HasErrorBars { get => Get(false); set => Set(value); }

        public ErrorBars ErrorBars
        {
            get
            {
                if (!HasErrorBars) throw Error("This series has no error bars.");
                return Sub("ErrorBars", bags => new ErrorBars(bags, this));
            }
        }

        /// <summary>Without an index the Trendlines collection, else one trendline by 1-based position.</summary>
        public object Trendlines(object Index = null)
        {
            var all = new Trendlines(this);
            return Index == null || Index is Missing ? (object)all : all.Item(Index);
        }

        public bool HasDataLabels { get => Get(false); set => Set(value); }

        /// <summary>Without an index the DataLabels collection, else the label of one value by 1-based position.</summary>
        public object DataLabels(object Index = null)
        {
            if (!HasDataLabels) throw Error("This series has no data labels.");
            var all = new DataLabels(this);
            return Index == null || Index is Missing ? (object)all : all.Item(Index);
        }

        IMsoErrorBars IMsoSeries.ErrorBars { get { return ErrorBars; } }
        IMsoChartFormat IMsoSeries.Format { get { return Format; } }
        IMsoBorder IMsoSeries.Border { get { return Border; } }
    }

    public partial class DataLabels : HostCollection<DataLabel>
    {
        private readonly Series series;

        internal DataLabels(Series series) : base(series)
        {
            this.series = series;
        }

        /// <summary>One label per value of the series.</summary>
        internal override IList<DataLabel> Items
        {
            get
            {
                List<Bag> labels = series.State.List("DataLabels");
                int count = series.Points().Count();
                while (labels.Count < count) labels.Add(new Bag());
                return labels.Take(count).Select((b, i) => b.ViewOf(() => new DataLabel(b, series, i))).ToList();
            }
        }

        public DataLabel Item(object Index) { return At(Index); }
    }

    /// <summary>A value's label; its text is the value unless set.</summary>
    public partial class DataLabel : HostChartBox, IMsoDataLabel
    {
        private readonly int point;

        internal DataLabel(Bag bag, Series series, int point) : base(write => new[] { bag }, series)
        {
            this.point = point;
            bag.Views[typeof(DataLabel)] = this;
        }

        public string Name { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Unless set, the text is the raw value turned into a string with the current culture and
        /// no number format, whereas PowerPoint shows the value in the label's number format.
        /// </summary>
        public string Text
        {
            get { return Get(Convert.ToString(((Series)Owner).Points().ElementAtOrDefault(point), CultureInfo.CurrentCulture)); }
            set { Set(value); }
        }

        public ChartFont Font { get { return Sub("Font", bags => new ChartFont(bags, this)); } }
        public ChartFillFormat Fill { get { return new ChartFillFormat(Format.Fill); } }

        IMsoBorder IMsoDataLabel.Border { get { return Border; } }
        Core.ChartFont IMsoDataLabel.Font { get { return Font; } }
        IMsoChartFormat IMsoDataLabel.Format { get { return Format; } }
    }

    public partial class Trendlines : HostCollection<Trendline>
    {
        private readonly Series series;

        internal Trendlines(Series series) : base(series)
        {
            this.series = series;
        }

        internal override IList<Trendline> Items
        {
            get { return series.State.List("Trendlines").Select(b => b.ViewOf(() => new Trendline(b, series))).ToList(); }
        }

        public Trendline Item(object Index) { return At(Index); }

        public Trendline Add()
        {
            var bag = new Bag();
            series.State.List("Trendlines").Add(bag);
            return bag.ViewOf(() => new Trendline(bag, series));
        }
    }

    public partial class Trendline : HostChartPart, IMsoTrendline
    {
        internal Trendline(Bag bag, Series series) : base(write => new[] { bag }, series)
        {
            bag.Views[typeof(Trendline)] = this;
        }

        public string Name { get => Get<string>(); set => Set(value); }

        IMsoBorder IMsoTrendline.Border { get { return Border; } }
        IMsoChartFormat IMsoTrendline.Format { get { return Format; } }
    }

    public partial class ErrorBars : HostChartPart, IMsoErrorBars
    {
        internal ErrorBars(Func<bool, IList<Bag>> bags, object series) : base(bags, series) { }

        IMsoBorder IMsoErrorBars.Border { get { return Border; } }
        IMsoChartFormat IMsoErrorBars.Format { get { return Format; } }
    }
}
