/*
 * Reads and writes the weight of a shape's outline as a LineWeight. It does so only for shapes
 * outside tables whose outline style exists and is visible. Set keeps every other outline setting
 * by building a new OutlineStyle from the current one.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// The weight of a visible outline.
    /// </summary>
    public class ShapeOutlineWeight : BaseAttributeShape
    {
        public ShapeOutlineWeight(Container container) : base(container, typeof(LineWeight), false)
        {
            // Values are computed through the shared CalculatorLineWeight instance.
            ValueCalculator = Singleton<CalculatorLineWeight>.Instance;
        }

        public override bool Has(IShape shape)
        {
            return base.Has(shape) && shape.ParentType != ParentType.Table
                   && shape.OutlineStyle.Value.IsNotNull() && shape.OutlineStyle.Value.Visible;
        }

        public override object Get(IShape shape)
        {
            // Get assumes Has returned true: it reads OutlineStyle.Value.Weight with no null
            // check.
            return new LineWeight(shape.OutlineStyle.Value.Weight);
        }

        /// <summary>
        /// Rebuilds the outline with the new weight and every other setting kept.
        /// </summary>
        public override void Set(IShape shape, object p)
        {
            var outline = shape.OutlineStyle.Value;
            // p must be a LineWeight; any other type makes the cast throw InvalidCastException.
            shape.OutlineStyle.Value = new OutlineStyle(outline.Color, ((LineWeight)p).Value, outline.DashStyle,
                                                        outline.ArrowStyle, outline.Visible, outline.Transparency);
        }
    }
}
