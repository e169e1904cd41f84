/*
 * Reads and writes a shape's top-left corner as a PointF; everything else is inherited from
 * BaseAttributeShapeScreenPointF.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// The top-left corner of the shape.
    /// </summary>
    public class ShapePosition : BaseAttributeShapeScreenPointF
    {
        public ShapePosition(Container container) : base(container, false)
        {
        }

        public override object Get(IShape shape)
        {
            return shape.Position;
        }

        public override void Set(IShape shape, object p)
        {
            // p must be a boxed PointF, or the unboxing cast throws.
            shape.Position = (PointF)p;
        }
    }
}
