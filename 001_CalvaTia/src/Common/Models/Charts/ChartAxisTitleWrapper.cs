/*
 * Wraps a chart axis title as a positioned chart shape with an editable text frame and outline and
 * fill style properties. Its name is a localized caption followed by the axis type. The text frame
 * is built from the title's Format.TextFrame2. Each style property receives two singleton links
 * that cast the shape back to this wrapper and return either a Format member (Line or Fill) or the
 * title's own Border or Fill. Position and size are read from the title's Left, Top, Width and
 * Height.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Models.Charts
{
    public class ChartAxisTitleWrapper : PositionedChartShapeBase<AxisTitle>
    {
        public ChartAxisTitleWrapper(Container container, AxisTitle shape, XlAxisType type, SlideIndex slideNumber, string designName)
            : base(container, shape, slideNumber, designName)
        {
            // XlAxisType formats by member name, so a category axis gives "<caption> xlCategory".
            Name = String.Format("{0} {1}", TextSE.ChartAxisTitle, type);

            // The frame needs this wrapper as parent, because its ChartFont getter casts Shape to
            // ChartAxisTitleWrapper.
            TextFrame = new ChartAxisTitleTextFrame(this, shape.Format.TextFrame2);
            OutlineStyle = new PpOutlineStyleChartBorderProperty(this,
                Singleton<OutlineLink>.Instance,
                Singleton<OutlineChartBorderLink>.Instance);
            FillStyle = new PpFillStyleChartFillProperty(this,
                Singleton<FillLink>.Instance,
                Singleton<FillChartFillLink>.Instance);

            // Update is called last, after the text frame and style properties exist.
            Update();
        }

        protected override IChartShapeDimensionsUpdater DimensionsUpdater
        {
            // Each read creates a new updater instead of sharing one instance.
            get { return new ShapeDimensionsUpdater(); }
        }

        public override PointF ShapePosition
        {
            get { return new PointF(Shape.Left, Shape.Top); }
        }

        public override PointF ShapeSize
        {
            get { return new PointF(Shape.Width, Shape.Height); }
        }

        public class OutlineLink :
            Singleton<OutlineLink>,
            IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                // Passing any shape other than this wrapper makes the as cast null and throws
                // NullReferenceException.
                return (shape as ChartAxisTitleWrapper).Shape.Format.Line;
            }
        }

        public class OutlineChartBorderLink :
            Singleton<OutlineChartBorderLink>,
            IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                // Returns the title's own Border, the second link paired with Format.Line for the
                // outline property.
                return (shape as ChartAxisTitleWrapper).Shape.Border;
            }
        }

        public class FillLink :
            Singleton<FillLink>,
            IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return (shape as ChartAxisTitleWrapper).Shape.Format.Fill;
            }
        }

        public class FillChartFillLink :
            Singleton<FillChartFillLink>,
            IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                // Returns the title's own Fill, the second link paired with Format.Fill for the
                // fill property.
                return (shape as ChartAxisTitleWrapper).Shape.Fill;
            }
        }
    }
}
