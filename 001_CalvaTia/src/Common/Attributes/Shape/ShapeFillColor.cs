/*
 * Treats the foreground colour of a shape's fill as a colour attribute. Has excludes invisible
 * shapes, groups, tables, lines, connectors and shapes with no fill style. Get reports
 * TransparentColor for a fill type of zero. Set rebuilds the whole FillStyle from the current one,
 * changing colour, visibility and transparency.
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
    public class ShapeFillColor : BaseAttributeShapeColor {
        public ShapeFillColor(Container container) : base(container, false) {}

        public override bool Has(IShape shape) {
            bool has = base.Has(shape) && shape.IsVisible
                       && !shape.IsOfType(MsoShapeType.msoGroup) && !shape.IsOfType(MsoShapeType.msoTable)
                       && !shape.IsOfType(MsoShapeType.msoLine) && !shape.IsConnector
                       && shape.FillStyle.Value.IsNotNull();
            // When SupportsNoColor is false, only solid or gradient fills that carry a foreground
            // colour qualify.
            if (!SupportsNoColor) {
                has = has && shape.FillStyle.Value.IsNotNull() && ((shape.FillStyle.Value.Type == FillStyle.FillType.Solid) || shape.FillStyle.Value.Type == FillStyle.FillType.Gradient) &&
                      shape.FillStyle.Value.ForeColor.IsNotNull();
            }

            return has;
        }

        public override object Get(IShape shape) {
            // A fill type whose value is zero gives the TransparentColor singleton instead of a
            // colour.
            return shape.FillStyle.Value.Type != 0 ? shape.FillStyle.Value.ForeColor : TransparentColor.Instance;
        }

        public override void Set(IShape shape, object p) {
            FillStyle fs = shape.FillStyle.Value;
            bool isTransparent = p is TransparentColor;
            // TransparentColor keeps the old foreground colour but yields an invisible fill with
            // transparency 1. Any other value must be a Color and yields a visible fill with
            // transparency 0.
            Color foreColor = p is TransparentColor ? fs.ForeColor : (Color) p;
            bool visible = isTransparent ? false : true;
            float transparency = isTransparent ? 1.0f : 0.0f;
            // Back colour, texture and pattern are copied from the old fill. The gradient style
            // and colour type are set to mixed, with an empty stop list.
            shape.FillStyle.Value = new FillStyle(foreColor, fs.BackColor, visible, fs.TextureType, fs.PatternType,
                                                  MsoGradientStyle.msoGradientMixed, MsoGradientColorType.msoGradientColorMixed, transparency,
                                                  Enumerable.Empty<GradientStop>());
        }
    }
}
