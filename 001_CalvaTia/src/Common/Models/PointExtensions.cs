using MelmeTor.Math;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models
{
    public static class PointExtensions
    {
        /// <summary>
        /// A point on the slide (in points) as a screen position (in pixels) in the given window.
        /// </summary>
        public static PointF PptToPixel(PointF p, DocumentWindow window)
        {
            return new PointF(window.PointsToScreenPixelsX(p.X), window.PointsToScreenPixelsY(p.Y));
        }
    }
}
