/*
 * Wraps one trendline of a chart series so its outline can be edited. Fill is left as an empty
 * property. The wrapper takes its position and size from the chart's plot area, because it does
 * not report its own box. The two outline links point to the trendline's Format line and to its
 * Border object.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Models.Charts
{
    public class ChartTrendlineWrapper : ChartShapeBase<Trendline>
    {
        public ChartTrendlineWrapper(Container container, Trendline shape, SlideIndex slideNumber, string designName, int seriesIndex, int trendlineIndex)
            : base(container, shape, slideNumber, designName)
        {
            // Series and trendline indices are built into the name, e.g. series 2, trendline 1
            // gives "<resource>[2][1]", so wrappers on the same chart get different names.
            Name = string.Format("{0}[{1}][{2}]", EvvotixRes.ChartTrendline, seriesIndex, trendlineIndex);
            OutlineStyle = new PpOutlineStyleChartBorderProperty(this, OutlineLink.Instance, OutlineChartBorderLink.Instance);
            // Trendlines get the shared empty fill property, so fill edits have no target.
            FillStyle = PropertyEmpty<FillStyle>.Instance;
            Update();
        }
        protected override IChartShapeDimensionsUpdater DimensionsUpdater
        {
            // A trendline reports no box of its own, so it takes the whole plot area's position
            // and size.
            get { return PlotAreaDimensionsUpdater.Instance; }
        }
        public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            { return (shape as ChartTrendlineWrapper).Shape.Format.Line; }
        }
        public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            { return (shape as ChartTrendlineWrapper).Shape.Border; }
        }
    }
}
