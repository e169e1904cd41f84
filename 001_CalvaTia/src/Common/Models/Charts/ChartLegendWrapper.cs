/*
 * Wraps a chart legend as a positioned chart shape. The constructor names it, gives it a read-only
 * legend text frame, binds its outline and fill style properties through singleton link objects,
 * and then calls Update. Each link maps the wrapper to one COM sub-object. The outline and fill
 * properties each receive a pair of links: one for the Format object and one for the Border or
 * Fill object.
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
    public class ChartLegendWrapper : PositionedChartShapeBase<Legend>
    {
        public ChartLegendWrapper(Container container, Legend shape, SlideIndex slideNumber, string designName)
            : base(container, shape, slideNumber, designName)
        {
            // The display name is a fixed prefix joined to a fixed suffix, so it is the same for
            // every legend.
            Name = string.Format("{0}Обычная фигура", "Легенда ");
            TextFrame = new ChartLegendTextFrame(this);

            OutlineStyle = new PpOutlineStyleChartBorderProperty(
                this,
                Singleton<OutlineLink>.Instance,
                Singleton<OutlineChartBorderLink>.Instance);

            FillStyle = new PpFillStyleChartFillProperty(
                this,
                Singleton<FillLink>.Instance,
                Singleton<FillChartFillLink>.Instance);

            // Update runs last, after the text frame and both style properties have been assigned.
            Update();
        }

        protected override IChartShapeDimensionsUpdater DimensionsUpdater
        {
            get { return Singleton<ShapeDimensionsUpdater>.Instance;}
        }

        public override PointF ShapePosition
        {
            // Left and Top are packed into a PointF as X and Y.
            get { return new PointF( Shape.Left, Shape.Top ); }
        }

        public override PointF ShapeSize
        {
            // Width goes to X and Height goes to Y.
            get { return new PointF( Shape.Width, Shape.Height ); }
        }

        public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
        {
            /// <summary>
            /// The cast throws InvalidCastException if the link is used with any shape other than a
            /// ChartLegendWrapper.
            /// </summary>
            public object GetTarget(IShape shape)
            {
                return ((ChartLegendWrapper)shape).Shape.Format.Line;
            }
        }

        public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return ((ChartLegendWrapper)shape).Shape.Border;
            }
        }

        public class FillLink : Singleton<FillLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return ((ChartLegendWrapper)shape).Shape.Format.Fill;
            }
        }

        public class FillChartFillLink : Singleton<FillChartFillLink>, IPropertyLink
        {
            public object GetTarget(IShape shape)
            {
                return ((ChartLegendWrapper)shape).Shape.Fill;
            }
        }
    }
}
