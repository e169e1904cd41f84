using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// The corner that pins the shape in a layout; ShapeLayout writes it after the size.
    /// </summary>
    public class ShapePinPosition : ShapePosition
    {
        public ShapePinPosition(Container container) : base(container)
        {
        }
    }
}
