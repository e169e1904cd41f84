/*
 * Exposes the AutoSize setting of a shape's text frame. Has adds to the base check that the shape
 * has a text frame and its parent type supports auto size. Get reads the value from the text
 * frame, and Set writes it back there.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeAutoSize : BaseAttributeShape {
        public ShapeAutoSize(Container container) : base(container, typeof (MsoAutoSize), false) {
            ValueToVisualConverter = new ConverterLocalizedValue(GetType().Name);
        }

        public override bool Has(IShape item) {
            return base.Has(item) && item.HasTextFrame && item.ParentType.SupportsAutoSize();
        }

        public override object Get(IShape shape) {
            return shape.TextFrame.AutoSize;
        }

        public override void Set(IShape shape, object p) {
            // A PlaceholderValue copies AutoSize from the shape's placeholder text frame. Any
            // other value must be an MsoAutoSize, or the cast throws.
            shape.TextFrame.AutoSize = p is PlaceholderValue ? shape.Placeholder.TextFrame.AutoSize : (MsoAutoSize) p;
        }
    }
}
