/*
 * Maps the OutlineStyle model onto a shape's PowerPoint LineFormat and back, fetching the
 * LineFormat through the property link each time Target is read. Apply writes weight, dash,
 * arrowheads, transparency and colour, and writes visibility last. Any enum value whose integer is
 * -2 is skipped, so the line keeps its current setting. Arrowheads are touched only when
 * OutlineStyle.CanHaveArrowheads accepts the shape, both when applying a style and when reading
 * one.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Extensions;
using MelmeTor;

namespace CalvaTia.Common.Models.Properties {
    public class PpOutlineStyleProperty : OutlineStylePropertyBase {
        public PpOutlineStyleProperty(IShape shape, IPropertyLink link)
            : base(shape, link) { }

        public override void SetVisibility(bool isVisible) {
            Target.Visible = isVisible.ToTriState();
        }

        public override void Apply(OutlineStyle value) {
            var target = Target;
            target.Weight = value.Weight;

            // A dash style of -2 leaves the line's existing dash untouched.
            if (-2 != (int)value.DashStyle) {
                target.DashStyle = value.DashStyle;
            }

            // Arrowheads are written only when the model carries an arrow style and the shape can
            // have arrowheads. Otherwise the line's arrowheads stay as they are.
            if (Utils.IsNotNull(value.ArrowStyle) && OutlineStyle.CanHaveArrowheads(Shape)) {
                ApplyArrowStyle(Target, value.ArrowStyle);
            }

            target.Transparency = value.Transparency;
            value.Color.Apply(target.ForeColor);

            // Last, as weight and colour make the line visible again. Shapes inside SmartArt keep their line visibility.
            if (Shape.ParentType != ParentType.SmartArt) {
                target.Visible = value.Visible.ToTriState();
            }
        }

        public override OutlineStyle FromLineFormat() {
            var target = Target;
            return new OutlineStyle(ColorFactory.Create(target.ForeColor), target.Weight, target.DashStyle, FromLineFormatArrowStyle(target), target.Visible.ToBool(), target.Transparency);
        }

        #region Helpers

        public LineFormat Target {
            get { return Link.GetTarget(Shape) as LineFormat; }
        }

        public virtual LineArrowStyle FromLineFormatArrowStyle(LineFormat target) {
            if (OutlineStyle.CanHaveArrowheads(Shape)) {
                // An arrow style is returned if either end has a style other than -2. For example,
                // if the begin style is -2 and the end style is set, the result still holds all
                // six values as read, including the -2 begin style.
                if (-2 != (int)target.BeginArrowheadStyle || -2 != (int)target.EndArrowheadStyle) {
                    return new LineArrowStyle(target.BeginArrowheadStyle, target.BeginArrowheadWidth, target.BeginArrowheadLength, target.EndArrowheadStyle, target.EndArrowheadWidth, target.EndArrowheadLength);
                }
            }

            // Null means there is no arrow information, and Apply treats null as "leave the
            // arrowheads unchanged".
            return null;
        }

        public virtual void ApplyArrowStyle(LineFormat target, LineArrowStyle arrowStyle) {
            // Each of the six settings is checked on its own. A model can change only the end
            // arrowhead by leaving the begin values at -2.
            if (-2 != (int)arrowStyle.BeginArrowheadStyle) {
                target.BeginArrowheadStyle = arrowStyle.BeginArrowheadStyle;
            }

            if (-2 != (int)arrowStyle.BeginArrowheadWidth) {
                target.BeginArrowheadWidth = arrowStyle.BeginArrowheadWidth;
            }

            if (-2 != (int)arrowStyle.BeginArrowheadLength) {
                target.BeginArrowheadLength = arrowStyle.BeginArrowheadLength;
            }

            if (-2 != (int)arrowStyle.EndArrowheadStyle) {
                target.EndArrowheadStyle = arrowStyle.EndArrowheadStyle;
            }

            if (-2 != (int)arrowStyle.EndArrowheadWidth) {
                target.EndArrowheadWidth = arrowStyle.EndArrowheadWidth;
            }

            if (-2 != (int)arrowStyle.EndArrowheadLength) {
                target.EndArrowheadLength = arrowStyle.EndArrowheadLength;
            }
        }

        #endregion Helpers
    }
}
