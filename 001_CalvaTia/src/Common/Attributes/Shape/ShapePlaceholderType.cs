/*
 * Exposes the placeholder type of placeholder shapes as a PpPlaceholderType enum value. Values are
 * compared with the enum comparer and shown through a converter that is given the prefix
 * "ppPlaceholder".
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// The placeholder type of placeholder shapes.
    /// </summary>
    public class ShapePlaceholderType : BaseAttributeShape
    {
        public ShapePlaceholderType(Container container) : base(container, typeof(PpPlaceholderType), false)
        {
            // Both equality checks use the same enum comparer, so two values compare the same way
            // in either check.
            ValueEqualityComparerEquals = EqualityComparerEnum.Instance;
            ValueEqualityComparerEqualsConsistent = EqualityComparerEnum.Instance;
            ValueToVisualConverter = new ConverterStripPrefix("ppPlaceholder");
        }

        public override bool Has(IShape shape)
        {
            // Shapes of any other MsoShapeType are left out, so Get and Set only ever see
            // placeholders.
            return base.Has(shape) && shape.ShapeType == MsoShapeType.msoPlaceholder;
        }

        public override object Get(IShape shape)
        {
            return shape.PlaceholderType;
        }

        public override void Set(IShape shape, object p)
        {
            // p must be a boxed PpPlaceholderType, or the cast throws.
            shape.PlaceholderType = (PpPlaceholderType)p;
        }
    }
}
