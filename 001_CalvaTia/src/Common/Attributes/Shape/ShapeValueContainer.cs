using MelmeTor.Math;

namespace CalvaTia.Common.Attributes.Shape
{
    /// <summary>
    /// An attribute value together with the position of the shape it was read from.
    /// </summary>
    public class ShapeValueContainer
    {
        public ShapeValueContainer(object value, PointF position)
        {
            Value = value;
            Position = position;
        }

        public object Value { get; private set; }

        public PointF Position { get; private set; }
    }
}
