/*
 * Reads and writes a shape's rotation as a float, only where the parent type reports rotation
 * support, and uses screen-float comparers for equality.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// Rotation in degrees, for shapes whose parent supports rotation.
    /// </summary>
    public class ShapeRotation : BaseAttributeShape
    {
        public ShapeRotation(Container container) : base(container, typeof(float), false)
        {
            // Both checks compare rotations through EqualityComparerScreenFloat rather than with
            // exact float equality.
            ValueEqualityComparerEquals = EqualityComparerScreenFloat.Instance;
            ValueEqualityComparerEqualsConsistent = EqualityComparerScreenFloat.Instance;
        }

        public override bool Has(IShape shape)
        {
            // ParentType.SupportsRotation decides; shapes under a parent without it are excluded.
            return base.Has(shape) && shape.ParentType.SupportsRotation();
        }

        public override object Get(IShape shape)
        {
            return shape.Rotation;
        }

        public override void Set(IShape shape, object p)
        {
            // p must be a boxed float; a boxed double or int fails the unboxing cast.
            shape.Rotation = (float)p;
        }
    }
}
