/*
 * ShapeLeft reads and writes a shape's X position under the "Position" group. For shapes whose
 * absolute width exceeds MAX_LINE_DIMENSION, moving the left edge also shrinks the width by the
 * same amount, so the right edge stays in place; the width is clamped at zero.
 */
using CalvaTia.Common.Converters;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Attributes.Shape
{
    public class ShapeLeft: BaseAttributeShapeScreenFloat
    {
        public ShapeLeft(Container container) : base(container, false)
        {
            GroupDescriptionConverter = new ConverterGroupNodeWithDescription(new LocalizedText("Position"));
        }

        public override object Get(IShape shape)
        {
            return shape.Position.X;
        }

        public override void Set(IShape shape, object p)
        {
            // diff must be taken before Position changes, because Get reads the current X.
            float diff = (float)p - (float)Get(shape);

            shape.Position = new PointF((float)p, shape.Position.Y);

            if (Math.Abs(shape.Size.X) > AlignmentConsts.MAX_LINE_DIMENSION)
            {
                // Example: X moves from 100 to 120, so diff is 20 and a width of 50 becomes 30,
                // keeping the right edge at 150.
                if (shape.Size.X >= diff)
                {
                    shape.Size = new PointF(shape.Size.X - diff, shape.Size.Y);
                }
                else
                {
                    // A width smaller than the move, such as 10 against a diff of 20, is set to 0
                    // instead of going negative.
                    shape.Size = new PointF(0, shape.Size.Y);
                }

            }
        }
    }
}
