/*
 * Reads and writes a shape's name as a string; Set uses a direct cast, so a non-string value
 * throws.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
    public class ShapeName : BaseAttributeShape
    {
        public ShapeName(Container container)
            : base(container, typeof(string), false)
        {

        }

        public override object Get(IShape shape)
        {
            return shape.Name;
        }

        public override void Set(IShape shape, object p)
        {
            shape.Name = (string)p;
        }
    }
}
