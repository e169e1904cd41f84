/*
 * When a sequence holds more than 20 screen indicators, it is collapsed into a single indicator
 * whose Rect is the union of all their rects. Sequences of 20 or fewer are returned as they are.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Nodes;
using MelmeTor.Math;

namespace CalvaTia.Common.Models
{
    public static class ScreenIndicatorExtensions
    {
        public static IEnumerable<ScreenIndicator> OptimizeIndicatorRects(this IEnumerable<ScreenIndicator> indicators)
        {
            if (indicators.Count() > 20)
            {
                var first = indicators.First();
                var optimizedRect = indicators.Select(i => i.Rect).Aggregate(RectF.Union);
                // Highlight, slide number and label are copied from the first indicator only. For
                // example, 21 indicators on different slides all end up reporting the first one's
                // slide.
                var optimizedIndicator = new ScreenIndicator
                {
                    Highlight = first.Highlight,
                    SlideNumber = first.SlideNumber,
                    LabelText = first.LabelText,
                    Rect = optimizedRect
                };
                return new[] { optimizedIndicator };
            }

            return indicators;
        }
    }
}
