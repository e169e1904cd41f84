using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;

namespace CalvaTia.Common.Enums
{
    /// <summary>
    /// The part of the presentation a checked shape belongs to.
    /// </summary>
    public enum ShapeType
    {
        OTHER = 0,
        SLIDE = 1,
        LAYOUT = 2,
        MASTER = 3
    }

    public static class ShapeTypeExtensions
    {
        extension(IShape shape)
        {
            /// <summary>
            /// Slide, layout or master by the shape's parent; any other parent gives OTHER.
            /// </summary>
            public ShapeType Type
            {
                get
                {
                    switch (shape.ParentType)
                    {
                        case ParentType.Slide: return ShapeType.SLIDE;
                        case ParentType.Layout: return ShapeType.LAYOUT;
                        case ParentType.Master: return ShapeType.MASTER;
                        default: return ShapeType.OTHER;
                    }
                }
            }
        }
    }
}
