using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Attributes.Shape
{
    public partial class ShapeLayout
    {
        private sealed partial class AttributeOrderForSet
        {
            /// <summary>
            /// The pin position is the position, width and height are the size, all other members
            /// (auto size, word wrap, anchors) come under Other.
            /// </summary>
            private static Order GetOrder(IAttribute attribute)
            {
                if (attribute is ShapePinPosition)
                {
                    return Order.Pos;
                }
                if (attribute is ShapeWidth || attribute is ShapeHeight)
                {
                    return Order.Size;
                }
                return Order.Other;
            }
        }
    }
}
