using System;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PptApi.Extensions
{
    public static partial class ShapeExtensions
    {
        /// <summary>
        /// True when the shape's top left corner lies within a point of (left, top), the same
        /// tolerance SetLeft uses.
        /// </summary>
        public static bool SameLocation(this Shape shape, float left, float top)
        {
            return Math.Abs(shape.Left - left) < 1 && Math.Abs(shape.Top - top) < 1;
        }
    }
}
