using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// Width divided by height; read only, and absent for shapes without height.
    /// </summary>
    public class ShapeRatio : BaseAttributeShapeScreenFloat
    {
        public ShapeRatio(Container container) : base(container, true)
        {
        }

        public override bool Has(IShape shape)
        {
            return base.Has(shape) && shape.Size.Y != 0f;
        }

        public override object Get(IShape shape)
        {
            return shape.Size.X / shape.Size.Y;
        }
    }
}
