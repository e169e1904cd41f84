namespace MelmeTor.Math
{
    public static class RectFExtensions
    {
        /// <summary>
        /// X of the middle between the left and the right edge.
        /// </summary>
        public static float HorizontalCenter(this RectF rect)
        {
            return rect.Left + rect.Width / 2;
        }

        /// <summary>
        /// Y of the middle between the top and the bottom edge.
        /// </summary>
        public static float VerticalCenter(this RectF rect)
        {
            return rect.Top + rect.Height / 2;
        }

        /// <summary>
        /// True when the rectangles share an area (see RectF.AreOverlapping).
        /// </summary>
        public static bool Intersects(this RectF rect, RectF other)
        {
            return RectF.AreOverlapping(rect, other);
        }

        /// <summary>
        /// The common part of both rectangles; an empty rectangle (zero size) when they do not overlap.
        /// </summary>
        public static RectF Intersection(this RectF rect, RectF other)
        {
            var left = System.Math.Max(rect.Left, other.Left);
            var top = System.Math.Max(rect.Top, other.Top);
            var right = System.Math.Min(rect.Right, other.Right);
            var bottom = System.Math.Min(rect.Bottom, other.Bottom);
            if (right <= left || bottom <= top)
            {
                return new RectF(left, top, 0f, 0f);
            }
            return RectF.CreateLTRB(left, top, right, bottom);
        }
    }
}
