using System.Windows;
using MelmeTor.Math;

namespace MelmeTor.UI
{
    public static class WpfPointExtensions
    {
        /// <summary>
        /// Divides each coordinate by the matching one of divisor.
        /// </summary>
        public static Point Div(this Point point, Point divisor)
        {
            return new Point(point.X / divisor.X, point.Y / divisor.Y);
        }

        public static PointF ToPointF(this Point point)
        {
            return new PointF(point.X, point.Y);
        }
    }
}
