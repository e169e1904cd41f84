/*
 * Exposes one text colour per shape, taken from the first font format of its text frame. Get first
 * checks the underlying PowerPoint shape, when there is one, for a transparent text fill. Set
 * applies a single colour to the text frame.
 */
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeFontColor : BaseAttributeShapeColor {
        public ShapeFontColor(Container container) : base(container, false) {}

        public override bool Has(IShape shape) {
            if (base.Has(shape) && shape.HasTextFrame) {
                // When the shape has every TextFull feature bit, the attribute exists only if the
                // first font format has a colour. Text shapes lacking those bits are accepted
                // without that check.
                if ((shape.Features & ShapeFeatures.TextFull) == ShapeFeatures.TextFull) {
                    return shape.TextFrame.FontFormats.FirstOrDefault().IfNotNull(a => a.Color, null).IsNotNull();
                }
                return true;
            }
            return false;
        }

        public override object Get(IShape shape) {
            var po = (shape.UnderlyingObject as Microsoft.Office.Interop.PowerPoint.Shape);
            if (po.IsNotNull()) {
                // A transparency of exactly 1, or any value below 0, makes Get report
                // TransparentColor instead of reading a colour.
                if (po.TextFrame2.TextRange.Font.Fill.Transparency == 1.0f || po.TextFrame2.TextRange.Font.Fill.Transparency < 0f) {
                    return TransparentColor.Instance;
                }
            }
            return shape.TextFrame.FontFormats.FirstOrDefault().IfNotNull(a => a.Color, null);
        }

        public override void Set(IShape shape, object p) {
            // A null range is passed. A value that is not a Color, such as TransparentColor,
            // arrives here as null through the as-cast.
            shape.TextFrame.SetFontColor(null, p as Color);
        }
    }
}
