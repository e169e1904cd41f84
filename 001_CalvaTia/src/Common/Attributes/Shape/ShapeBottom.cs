/*
 * Treats a shape's bottom edge, Position.Y plus Size.Y, as a float attribute grouped under an
 * "Outline" description. Set moves the edge by resizing the shape, never by moving it while height
 * remains.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using MelmeTor.Math;

namespace CalvaTia.Common.Attributes.Shape
{
    public class ShapeBottom : BaseAttributeShapeScreenFloat {
        public ShapeBottom(MelmeTor.Model.Container container) : base(container, false) {
            GroupDescriptionConverter = new ConverterGroupNodeWithDescription(new MelmeTor.Application.Localization.LocalizedText("Outline"));
        }

        public override object Get(IShape shape) {
            return shape.Position.Y + shape.Size.Y;
        }

        public override void Set(IShape shape, object p) {
            // Example: Position.Y 100 and Size.Y 50 give a bottom of 150. Setting 120 gives a
            // delta of -30, and since 50 >= 30 the height becomes 20.
            var bottom = (float) p - ((float) Get(shape));
            if (shape.Size.Y >= -bottom) {
                shape.Size = new PointF(shape.Size.X, shape.Size.Y + bottom);
            }
            else {
                // Here the edge moves above the top, so height is clamped to 0 and the top moves
                // to the new bottom. Setting 80 in the example gives a delta of -70 and Position.Y
                // 100+50-70 = 80.
                shape.Position = (new PointF(shape.Position.X, shape.Position.Y + shape.Size.Y + bottom));
                shape.Size = new PointF(shape.Size.X, 0.0f);
            }
        }
    }
}
