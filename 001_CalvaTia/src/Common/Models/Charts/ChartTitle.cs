/*
 * Wraps a chart title for editing. It links text, outline and fill properties to the title's COM
 * objects, and reports the title's box relative to the chart area. ShapeDimensionsUpdater turns
 * that box into slide coordinates. Each style property gets two links: one to the title's Format
 * object and one to its Border or Fill object.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Models.Charts
{
    public class ChartTitleTextFrame : ChartFontTextFrameBase
    {
        public ChartTitleTextFrame(IShape parent, TextFrame2 target)
            : base(parent, target)
        {
        }
        protected override ChartFont ChartFont
        {
            // Text formatting reads and writes the title's ChartFont, reached through the owning
            // wrapper rather than the TextFrame2 passed in.
            get { return (Shape as ChartTitleWrapper).Shape.Font; }
        }
    }

    public class ChartTitleWrapper : PositionedChartShapeBase<ChartTitle>
    {
        public ChartTitleWrapper(Container container, ChartTitle shape, SlideIndex slideNumber, string designName)
            : base(container, shape, slideNumber, designName)
        {
            // The display name joins a fixed "Chart." prefix with a resource string, so it is the
            // same for every chart title.
            Name = string.Format("Chart.{0}", EvvotixRes.ChartTitle);
            TextFrame = new ChartTitleTextFrame(this, shape.Format.TextFrame2);
            OutlineStyle = new PpOutlineStyleChartBorderProperty(this, OutlineLink.Instance, OutlineChartBorderLink.Instance);
            FillStyle = new PpFillStyleChartFillProperty(this, FillLink.Instance, FillChartFillLink.Instance);
            // Update runs only after TextFrame and both styles are assigned, so it sees every
            // property set.
            Update();
        }

        protected override IChartShapeDimensionsUpdater DimensionsUpdater
        {
            // Titles use their own Left/Top/Width/Height, and do not take their geometry from the
            // plot area.
            get { return ShapeDimensionsUpdater.Instance; }
        }

        public override PointF ShapePosition
        {
            get
            {
                // These coordinates are relative to the chart area. For example, a title with Left
                // 30 in a chart area at 5, inside a shape at 100, ends up at slide X 135.
                return new PointF(Shape.Left, Shape.Top);
            }
        }
        public override PointF ShapeSize
        {
            get
            {
                return new PointF(Shape.Width, Shape.Height);
            }
        }

        /// <summary>
        /// Each link is a stateless singleton that casts the IShape back to ChartTitleWrapper;
        /// passing any other wrapper type makes the cast yield null.
        /// </summary>
        public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            { return (shape as ChartTitleWrapper).Shape.Format.Line; }
        }
        public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            { return (shape as ChartTitleWrapper).Shape.Border; }
        }
        public class FillLink : Singleton<FillLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            { return (shape as ChartTitleWrapper).Shape.Format.Fill; }
        }
        public class FillChartFillLink : Singleton<FillChartFillLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            { return (shape as ChartTitleWrapper).Shape.Fill; }
        }
    }
}
