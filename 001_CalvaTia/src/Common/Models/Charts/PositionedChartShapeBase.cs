/*
 * Adds abstract ShapePosition and ShapeSize to chart wrappers whose elements have their own box.
 * ShapeDimensionsUpdater casts to this type to read them. The generic form stores the typed chart
 * object and returns it as UnderlyingObject, like ChartShapeBase<T>.
 */
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Models.Charts
{
    public abstract class PositionedChartShapeBase : ChartShapeBase
    {
        protected PositionedChartShapeBase(Container container, SlideIndex slideNumber, string designName)
            : base(container, slideNumber, designName)
        {
        }
        /// <summary>
        /// Implementers return chart-area-relative coordinates; the updater adds the shape and
        /// chart area offsets.
        /// </summary>
        public abstract PointF ShapePosition { get; }
        public abstract PointF ShapeSize { get; }
    }

    public abstract class PositionedChartShapeBase<T> : PositionedChartShapeBase
    {
        T shape;
        protected PositionedChartShapeBase(Container container, T shape, SlideIndex slideNumber, string designName)
            : base(container, slideNumber, designName)
        {
            // The typed object is set after the base constructor has run, so base constructors
            // cannot read Shape.
            Shape = shape;
        }
        public override object UnderlyingObject
        {
            get { return Shape; }
        }
        public T Shape
        {
            get { return shape; }
            protected set { shape = value; }
        }
    }
}
