/*
 * Derives a preview zoom factor for a window context from how PowerPoint coordinates convert to
 * screen coordinates.
 */
using System;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.WindowManagement.Models
{
    public class PreviewZoomCalculator : Base
    {
        WindowContext context;

        public PreviewZoomCalculator(WindowContext context)
            : this(null, context)
        {
        }

        public PreviewZoomCalculator(Container container, WindowContext context)
            : base(container)
        {
            Context = context.GuardArgumentNull("context");
        }

        WindowContext Context
        {
            get { return context; }
            set { context = value; }
        }

        public PointF Calculate()
        {
            try
            {
                var pptConversion = new PptToScreenConverter(Context);
            
                // Converts (3000, 3000) and the origin, subtracts to cancel any offset, and
                // divides by (4000, 4000); for example, a difference of (1500, 1500) yields
                // (0.375, 0.375).
                return (
                    (pptConversion.Convert(new PointF(3000, 3000)) -
                    pptConversion.Convert(new PointF(0, 0))) /
                    new PointF(4000, 4000)
                );
            }
            catch
            {
                // Any failure, including building the converter, falls back to a factor of (1, 1).
                return new PointF(1, 1);
            }
        }
    }
}
