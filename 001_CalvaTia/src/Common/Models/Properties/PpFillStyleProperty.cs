/*
 * Reads and writes a shape's PowerPoint fill through a FillFormat that the property link looks up
 * on every access, converting between it and the FillStyle model. Each setter chooses the fill
 * kind first, as pattern, solid or gradient, and only then copies colours onto the fore and back
 * colour objects of that fill. FromFillFormat goes the other way and captures colours, visibility,
 * texture, pattern, gradient settings and stops in a new FillStyle.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Extensions;

namespace CalvaTia.Common.Models.Properties {
    public class PpFillStyleProperty : FillStylePropertyBase {
        public PpFillStyleProperty(IShape shape, IPropertyLink link)
            : base(shape, link) { }

        public override void SetVisibility(bool isVisible) {
            // Shapes whose parent is SmartArt keep their current visibility, so the requested flag
            // is ignored for them.
            if (Shape.ParentType != ParentType.SmartArt) {
                Target.Visible = isVisible.ToTriState();
            }
        }

        public override void SetTransparency(float value) {
            Target.Transparency = value;
        }

        public override void SetPatternFill(FillStyle fillStyle) {
            var target = Target;
            target.Patterned(fillStyle.PatternType);
            fillStyle.ForeColor.Apply(target.ForeColor);
            fillStyle.BackColor.Apply(target.BackColor);
        }

        public override void SetSolidFill(FillStyle fillStyle) {
            var target = Target;
            target.Solid();
            fillStyle.ForeColor.Apply(target.ForeColor);
        }

        public override void SetGradientFill(FillStyle fillStyle) {
            var target = Target;
            switch (fillStyle.GradientColorType) {
                case Microsoft.Office.Core.MsoGradientColorType.msoGradientOneColor:
                    // Variant 1 and degree 0 are fixed arguments, and only the gradient style
                    // comes from the model.
                    target.OneColorGradient(fillStyle.GradientStyle, 1, 0);
                    fillStyle.ForeColor.Apply(target.ForeColor);
                    fillStyle.BackColor.Apply(target.BackColor);
                    break;
                case Microsoft.Office.Core.MsoGradientColorType.msoGradientTwoColors:
                    target.TwoColorGradient(fillStyle.GradientStyle, 1);
                    fillStyle.ForeColor.Apply(target.ForeColor);
                    fillStyle.BackColor.Apply(target.BackColor);
                    break;
                case Microsoft.Office.Core.MsoGradientColorType.msoGradientMultiColor:
                    // A multi-colour gradient starts as a two-colour gradient, and
                    // GradientStop.Apply then copies the model's stops onto the target's stops.
                    // Fore and back colours are not copied here.
                    target.TwoColorGradient(fillStyle.GradientStyle, 1);
                    GradientStop.Apply(fillStyle.GradientStops, target.GradientStops);
                    break;
                // Preset and any other colour types leave the fill exactly as it was.
                case Microsoft.Office.Core.MsoGradientColorType.msoGradientPresetColors:
                    break;
                default:
                    break;
            }
        }

        public override FillStyle FromFillFormat() {
            var target = Target;
            return new FillStyle(ColorFactory.Create(target.ForeColor), ColorFactory.Create(target.BackColor), target.Visible == Microsoft.Office.Core.MsoTriState.msoTrue, target.TextureType, target.Pattern, target.GradientStyle, target.GradientColorType, target.Transparency, GradientStop.Create(Target));
        }

        /// <summary>
        /// Each read asks the link again, so the methods above read it once into a local and reuse
        /// that value.
        /// </summary>
        private FillFormat Target {
            get { return Link.GetTarget(Shape) as FillFormat; }
        }
    }
}
