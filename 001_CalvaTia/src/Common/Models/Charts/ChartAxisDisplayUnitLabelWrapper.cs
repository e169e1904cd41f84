/*
 * Wraps an axis display-unit label as a positioned chart shape with a read-only text frame and
 * outline and fill style properties. The name joins a localized caption with the axis type. Each
 * style property gets two singleton links, and each link casts the shape back to this wrapper to
 * return one of the label's formatting objects: one from Shape.Format (Line or Fill) and one from
 * the label itself (Border or Fill). Position and size come straight from the label's Left, Top,
 * Width and Height.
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
    public class ChartAxisDisplayUnitLabelWrapper : PositionedChartShapeBase<DisplayUnitLabel>
    {
        public ChartAxisDisplayUnitLabelWrapper(Container container, DisplayUnitLabel shape, XlAxisType axisType, SlideIndex slideNumber, string designName)
            : base(container, shape, slideNumber, designName)
        {
            // The enum formats by its member name, so a value axis gives "<caption> xlValue".
            Name = String.Format("{0} {1}", TextSE.ChartAxisDisplayUnitLabel, axisType);

            TextFrame = new ChartAxisDisplayUnitLabelsTextFrame(this);
            OutlineStyle = new PpOutlineStyleChartBorderProperty(this,
                Singleton<OutlineLink>.Instance,
                Singleton<OutlineChartBorderLink>.Instance);
            FillStyle = new PpFillStyleChartFillProperty(this,
                Singleton<FillLink>.Instance,
                Singleton<FillChartFillLink>.Instance);

            // Update runs only after the text frame and both style properties are assigned, so
            // anything it refreshes already exists.
            Update();
        }

        protected override IChartShapeDimensionsUpdater DimensionsUpdater
        {
            // Every wrapper of this type shares the one updater instance.
            get { return Singleton<ShapeDimensionsUpdater>.Instance; }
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
                // The as cast yields null for any other shape type, so the next member access
                // throws NullReferenceException; links must only receive this wrapper.
                return (shape as ChartAxisDisplayUnitLabelWrapper).Shape.Format.Line;
            }
        }

        public class OutlineChartBorderLink :
            Singleton<OutlineChartBorderLink>,
            IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return (shape as ChartAxisDisplayUnitLabelWrapper).Shape.Border;
            }
        }

        public class FillLink :
            Singleton<FillLink>,
            IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return (shape as ChartAxisDisplayUnitLabelWrapper).Shape.Format.Fill;
            }
        }

        public class FillChartFillLink :
            Singleton<FillChartFillLink>,
            IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return (shape as ChartAxisDisplayUnitLabelWrapper).Shape.Fill;
            }
        }
    }
}
