/*
 * Wraps a chart's plot area as a positioned chart shape with a fixed display name. It binds
 * outline and fill style properties through singleton links and calls Update at the end of
 * construction. Unlike the legend, it has no text frame, and its fill uses a single link to
 * Format.Fill. The outline still pairs Format.Line with Border.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using Range = MelmeTor.Math.Range<int>;

namespace CalvaTia.Common.Models.Charts
{
    public class ChartPlotAreaWrapper : PositionedChartShapeBase<PlotArea>
    {
        public ChartPlotAreaWrapper(Container container, PlotArea shape, SlideIndex slideNumber, string designName)
            : base(container, shape, slideNumber, designName)
        {
            Name = string.Format("{0}Обычная фигура", "Область построения ");

            OutlineStyle = new PpOutlineStyleChartBorderProperty(
                this,
                Singleton<OutlineLink>.Instance,
                Singleton<OutlineChartBorderLink>.Instance);

            // Only the Format.Fill link is supplied here, so this fill property has no second
            // target.
            FillStyle = new PpFillStyleProperty(
                this,
                Singleton<FillLink>.Instance);

            Update();
        }

        protected override IChartShapeDimensionsUpdater DimensionsUpdater
        {
            // Sizing goes through the same shape dimensions updater as the legend, and position
            // and size are read directly from the plot area below.
            get { return Singleton<ShapeDimensionsUpdater>.Instance;}
        }

        public override PointF ShapePosition
        {
            get { return new PointF( Shape.Left, Shape.Top ); }
        }

        public override PointF ShapeSize
        {
            get { return new PointF( Shape.Width, Shape.Height ); }
        }

        public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                // The cast throws InvalidCastException for any shape that is not a
                // ChartPlotAreaWrapper.
                return ((ChartPlotAreaWrapper)shape).Shape.Format.Line;
            }
        }

        public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return ((ChartPlotAreaWrapper)shape).Shape.Border;
            }
        }

        public class FillLink : Singleton<FillLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return ((ChartPlotAreaWrapper)shape).Shape.Format.Fill;
            }
        }
    }
}
