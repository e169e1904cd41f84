/*
 * Exposes a shape's auto-shape type as an enum attribute that Has reports for every shape, without
 * the base check, and Get reads straight from AutoShapeType. The constructor sets enum comparers
 * for both equality checks.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeAutoShapeType : BaseAttributeShape {
        public ShapeAutoShapeType(Container container) : base(container, typeof(MsoAutoShapeType), true) {
            ValueEqualityComparerEquals = EqualityComparerEnum.Instance;
            ValueEqualityComparerEqualsConsistent = EqualityComparerEnum.Instance;
            // For display, the enum's type name is stripped as a prefix from the value's text.
            ValueToVisualConverter = new ConverterStripPrefix(typeof(MsoAutoShapeType).Name);
        }

        public override bool Has(IShape shape) {
            return true;
        }

        public override object Get(IShape shape) {
            return shape.AutoShapeType;
        }
    }
}
