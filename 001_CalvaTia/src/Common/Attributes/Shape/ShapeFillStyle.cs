/*
 * Exposes a shape's whole FillStyle as one attribute, compared with plain Equals. It applies to
 * shapes the base accepts, except pictures, tables and lines. Get and Set read and replace
 * shape.FillStyle.Value directly. The display converter shortens the style via FillStyleToVisual.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeFillStyle : BaseAttributeShape {
        public ShapeFillStyle(Container container) : base(container, typeof (FillStyle), false) {
            ValueEqualityComparerEquals = EqualityComparerEquals.Instance;
            ValueEqualityComparerEqualsConsistent = EqualityComparerEquals.Instance;
            ValueToVisualConverter = new ConverterLambda(a => FillStyleToVisual(a as FillStyle));
        }

        public override bool Has(IShape shape) {
            return base.Has(shape) && !shape.IsOfType(MsoShapeType.msoPicture) && !shape.IsOfType(MsoShapeType.msoTable)
                   && !shape.IsOfType(MsoShapeType.msoLine);
        }

        public override object Get(IShape shape) {
            return shape.FillStyle.Value;
        }

        public override void Set(IShape shape, object p) {
            shape.FillStyle.Value = (FillStyle) p;
        }

        /// <summary>
        /// Null shows Texts.None(), a solid fill shows its foreground colour, and any other fill
        /// shows its type name, so a gradient shows "Gradient".
        /// </summary>
        public object FillStyleToVisual(FillStyle fillStyle) {
            object value = Texts.None();
            if (fillStyle != null) {
                if (fillStyle.Type == FillStyle.FillType.Solid) { value = fillStyle.ForeColor; }
                else { value = fillStyle.Type.ToString(); }
            }
            return value;
        }
    }
}
