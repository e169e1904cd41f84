/*
 * Text frame for an axis title, backed by the title's TextFrame2, that takes its chart font from
 * the wrapped AxisTitle.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using MelmeTor.Math;

namespace CalvaTia.Common.Models.Charts
{
    public class ChartAxisTitleTextFrame : ChartFontTextFrameBase
    {
        public ChartAxisTitleTextFrame(IShape parent, TextFrame2 target)
            : base(parent, target)
        {
        }

        protected override ChartFont ChartFont
        {
            get { return (Shape as ChartAxisTitleWrapper).Shape.Font; }
        }
    }
}
