using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using MelmeTor.Math;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// The right edge (left plus width).
    /// </summary>
    public class ShapeRight : BaseAttributeShapeScreenFloat {
        public ShapeRight(MelmeTor.Model.Container container) : base(container, false) {
            GroupDescriptionConverter = new ConverterGroupNodeWithDescription(new MelmeTor.Application.Localization.LocalizedText("Outline"));
        }

        public override object Get(IShape shape) {
            return shape.Position.X + shape.Size.X;
        }

        /// <summary>
        /// Moves the right edge by changing the width; a right edge left of the left edge leaves a
        /// shape of zero width at that place.
        /// </summary>
        public override void Set(IShape shape, object p) {
            var delta = (float) p - (float) Get(shape);
            if (shape.Size.X >= -delta) {
                shape.Size = new PointF(shape.Size.X + delta, shape.Size.Y);
            }
            else {
                shape.Position = new PointF(shape.Position.X + shape.Size.X + delta, shape.Position.Y);
                shape.Size = new PointF(0.0f, shape.Size.Y);
            }
        }
    }
}
