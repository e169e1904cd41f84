/*
 * Converts a screen point into slide coordinates by inverting PptToScreenConverter. It maps the
 * slide's corners to the screen and then interpolates linearly between them.
 */
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Math;
using MelmeTor.Model;
using System;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Common.Models
{
    public class ScreenToPptConverter : IConverter<PointF, PointF>
    {
        public ScreenToPptConverter(WindowContext windowContext)
        {
            WindowContext = windowContext;
            PptToScreenConverter = new PptToScreenConverter(windowContext);
        }
        public PointF Convert(PointF p)
        {
            _Presentation ppt = (_Presentation) WindowContext.Presentation;

            // The slide size and the screen corners are read again on every call rather than
            // cached.
            double width = ppt.SlideMaster.Width;
            double height = ppt.SlideMaster.Height;

            PointF topLeft = PptToScreenConverter.Convert(new PointF(0f, 0f));
            PointF bottomRight = PptToScreenConverter.Convert(new PointF(width, height));

            // Example: with topLeft (100,50), bottomRight (1060,590) and a 960x540 slide, screen
            // point (580,320) gives X = 480/960*960 = 480 and Y = -270/-540*540 = 270.
            return new PointF((p.X - topLeft.X) / (bottomRight.X - topLeft.X) * width, -(p.Y - topLeft.Y) / (topLeft.Y - bottomRight.Y) * height);
        }
        public Type SupportedType() => typeof(PointF);

        public WindowContext WindowContext { get; set; }
        public PptToScreenConverter PptToScreenConverter { get; set; }
    }
}
