/*
 * Wraps one chart series as a chart shape named by its series number. Its outline and fill style
 * properties are each bound to a pair of singleton links, and Update is called after they are set.
 * It derives from ChartShapeBase rather than the positioned base, so it defines no position or
 * size of its own. It measures itself through the plot area dimensions updater.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Models.Charts
{
    public class ChartSeriesWrapper : ChartShapeBase<Series>
    {
        public ChartSeriesWrapper(Container container, Series shape, SlideIndex slideNumber, string designName, int seriesNumber)
            : base(container, shape, slideNumber, designName)
        {
            // With seriesNumber 3, the name is the fixed prefix followed by 3.
            Name = string.Format("{0}{1}", "Ряд ", seriesNumber);
            this.OutlineStyle = new PpOutlineStyleChartBorderProperty(
                this,
                Singleton<OutlineLink>.Instance,
                Singleton<OutlineChartBorderLink>.Instance);

            FillStyle = new PpFillStyleChartFillProperty(
                this,
                Singleton<FillLink>.Instance,
                Singleton<FillChartFillLink>.Instance);

            Update();
        }

        protected override IChartShapeDimensionsUpdater DimensionsUpdater
        {
            // Series dimensions come from the plot area updater, not the shape updater that the
            // legend and plot area use.
            get { return Singleton<PlotAreaDimensionsUpdater>.Instance;}
        }

        public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                // The cast throws InvalidCastException for any shape other than a
                // ChartSeriesWrapper.
                return ((ChartSeriesWrapper)shape).Shape.Border;
            }
        }

        public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return ((ChartSeriesWrapper)shape).Shape.Format.Line;
            }
        }

        public class FillLink : Singleton<FillLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return ((ChartSeriesWrapper)shape).Shape.Format.Fill;
            }
        }

        public class FillChartFillLink : Singleton<FillChartFillLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                // The series' own Fill object is the second fill target and is paired with
                // Format.Fill in the chart fill property.
                return ((ChartSeriesWrapper)shape).Shape.Fill;
            }
        }
    }
}
