/*
 * Exposes a shape's fill transparency as a float attribute. Has accepts visible shapes with a fill
 * style, except groups, lines and connectors. Unlike the fill colour attribute, tables are not
 * excluded. Get reads Transparency, and Set builds a new FillStyle around the new value.
 */
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using GradientStop = CalvaTia.Common.Models.GradientStop;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeFillTransparency : BaseAttributeShapeColor {
        public ShapeFillTransparency(Container container) : base(container, false) {}

        public override bool Has(IShape shape) {
            return base.Has(shape) && shape.IsVisible
                   && !shape.IsOfType(MsoShapeType.msoGroup)
                   && !shape.IsOfType(MsoShapeType.msoLine) && !shape.IsConnector
                   && shape.FillStyle.Value.IsNotNull();
        }

        public override object Get(IShape shape) {
            return shape.FillStyle.Value.Transparency;
        }

        public override void Set(IShape shape, object p) {
            FillStyle fs = shape.FillStyle.Value;
            // The value must be a float; a boxed double or int would fail the cast.
            float value = (float) p;
            // Colours, visibility, texture and pattern come from the current fill, and only
            // transparency takes the new value. The gradient style and colour type become mixed,
            // with an empty stop list.
            shape.FillStyle.Value = new FillStyle(fs.ForeColor, fs.BackColor, fs.Visible, fs.TextureType,
                                                  fs.PatternType, MsoGradientStyle.msoGradientMixed, MsoGradientColorType.msoGradientColorMixed, value,
                                                  Enumerable.Empty<GradientStop>());
        }
    }
}
