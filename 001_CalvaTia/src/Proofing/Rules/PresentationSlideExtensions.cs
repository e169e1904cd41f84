using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// The slides of the host presentation behind a checked presentation, reached through its
    /// wrapped slide shapes.
    /// </summary>
    public static class PresentationSlideExtensions
    {
        extension(IPresentation presentation)
        {
            /// <summary>
            /// Number of slides of the host presentation; 0 when no wrapped shape leads to it.
            /// </summary>
            public int SlidesCount
            {
                get
                {
                    var host = presentation.Host();
                    return host == null ? 0 : host.Slides.Count;
                }
            }
        }

        /// <summary>
        /// The slide at the 1-based index, or null when the index is outside the presentation.
        /// </summary>
        public static Slide GetSlideByIndex(this IPresentation presentation, int index)
        {
            var host = presentation.Host();
            return host == null || index < 1 || index > host.Slides.Count ? null : host.Slides[index];
        }

        public static IEnumerable<Shape> FindShapesByPlaceholderType(this Slide slide, PpPlaceholderType type)
        {
            return slide.Shapes.Cast<Shape>()
                .Where(s => s.Type == MsoShapeType.msoPlaceholder && s.PlaceholderFormat.Type == type)
                .ToArray();
        }

        private static Presentation Host(this IPresentation presentation)
        {
            return presentation.AllShapes.OfType<ShapeWrapper>().Select(s => s.Presentation).FirstOrDefault(p => p != null);
        }
    }
}
