/*
 * Chooses where to place a navigator callout of fixed size 320 by 113 around highlighted indicator
 * rectangles. The constructor keeps every indicator rectangle, then sorts the highlighted ones
 * (fixed or non-fixed) by Top, storing the topmost as TotalRect and the bottommost as FixedRect.
 * Anchor builds four candidate boxes (above, below and to either side) and picks the one lying
 * most inside the current screen working area, breaking ties by least overlap with the indicators.
 * Position maps that anchor back to its attachment point, so both are recomputed from the screen
 * on every call.
 */
using System.Linq;
using System.Collections.Generic;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.Proofing.Nodes;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.UI;
using MelmeTor.Extensions;
using Utils = MelmeTor.Utils;

namespace CalvaTia.Common.Navigators
{
    public class NavigatorLocator
    {
        private bool _isValid;
        private IEnumerable<RectF> _rects;
        private RectF _totalRect;
        private RectF _fixedRect;

        /// <summary>
        /// With null input nothing is set and IsValid stays false. With no highlighted indicator,
        /// IsValid is set false and TotalRect and FixedRect stay unset, so the placement methods
        /// are meaningful only when IsValid is true.
        /// </summary>
        public NavigatorLocator(IEnumerable<IndicatorRect> rects)
        {
            if (Utils.IsNotNull(rects))
            {
                SetRects(rects.Select(_ => _.Rect).ToArray());
                // The sort is by Top, so with a single highlighted rectangle First and Last are
                // the same and every candidate derives from it.
                var fixedRects = rects.OrderBy(_ => _.Rect.Top).Where(_ => _.State == IndicatorState.HighlightedFixed || _.State == IndicatorState.HighlightedNonFixed).Select(_ => _.Rect).ToArray();
                if (fixedRects.Any())
                {
                    SetIsValid(true);
                    SetTotalRect(fixedRects.First());
                    SetFixedRect(fixedRects.Last());
                    return;
                }
                SetIsValid(false);
            }
        }

        private static readonly PointF EvvotixNavigatorSize = new PointF(
            320,
            113);

        /// <summary>
        /// Offset is the gap between the attachment point and the callout box. YOffset shifts the
        /// attachment point along the edge: left of centre on the top and bottom, below centre on
        /// the sides.
        /// </summary>
        private static readonly int Offset = 10;
        private static readonly int YOffset = 28;

        public bool IsValid
        {
            get { return _isValid; }
        }

        private void SetIsValid(bool isValid)
        {
            _isValid = isValid;
        }

        /// <summary>
        /// Candidates are ranked first by their area inside the screen working area, highest first,
        /// then by summed intersection with all indicator rectangles, lowest first. The anchor
        /// names the callout side facing the indicators, so the box above them anchors at Bottom.
        /// </summary>
        public CalloutAnchor Anchor()
        {
            return new[]
            {
                new
                {
                    ScreenOverlap = Overlap(RectTop()),
                    Overlap = Overlap(RectTop(), Rects()),
                    Anchor = CalloutAnchor.Bottom
                },
                new
                {
                    ScreenOverlap = Overlap(RectBottom()),
                    Overlap = Overlap(RectBottom(), Rects()),
                    Anchor = CalloutAnchor.Top
                },
                new
                {
                    ScreenOverlap = Overlap(RectLeft()),
                    Overlap = Overlap(RectLeft(), Rects()),
                    Anchor = CalloutAnchor.Left
                },
                new
                {
                    ScreenOverlap = Overlap(RectRight()),
                    Overlap = Overlap(RectRight(), Rects()),
                    Anchor = CalloutAnchor.Right
                },
            }.OrderByDescending(_ => _.ScreenOverlap).ThenBy(_ => _.Overlap).First().Anchor;
        }

        /// <summary>
        /// Each anchor maps to the point its candidate box was built from: Bottom to the top point,
        /// Top to the bottom point, Left to the right point and Right to the left point.
        /// </summary>
        public PointF Position()
        {
            switch (Anchor())
            {
                case CalloutAnchor.Bottom: return PositionTop();
                case CalloutAnchor.Top: return PositionBottom();
                case CalloutAnchor.Left: return PositionRight();
                case CalloutAnchor.Right: return PositionLeft();
                default: return null;
            }
        }

        /// <summary>
        /// Example: with TotalRect Left 100, Width 200 and Top 500 this gives (100 + 100 - 28, 500)
        /// = (172, 500).
        /// </summary>
        private PointF PositionTop()
        {
            return new PointF(
                TotalRect().Left + TotalRect().Width / 2 - YOffset,
                TotalRect().Top);
        }

        /// <summary>
        /// The box sits above TotalRect. From the point (172, 500) its corner is (182, 500 - 113 -
        /// 10) = (182, 377), with size 320 by 113.
        /// </summary>
        private RectF RectTop()
        {
            return new RectF(
                new PointF(PositionTop().X + Offset, PositionTop().Y - EvvotixNavigatorSize.Y - Offset),
                EvvotixNavigatorSize);
        }

        private PointF PositionBottom()
        {
            return new PointF(
                FixedRect().Left + FixedRect().Width / 2 - YOffset,
                FixedRect().Bottom);
        }

        /// <summary>
        /// The box sits below FixedRect, with its corner 10 right of and 10 below the attachment
        /// point.
        /// </summary>
        private RectF RectBottom()
        {
            return new RectF(
                new PointF(PositionBottom().X + Offset, PositionBottom().Y + Offset),
                EvvotixNavigatorSize);
        }

        private PointF PositionRight()
        {
            return new PointF(
                TotalRect().Right,
                TotalRect().Top + TotalRect().Height / 2 + YOffset);
        }

        /// <summary>
        /// This box lies to the right of TotalRect, starting 10 past its right edge with its bottom
        /// 10 above the attachment point. It is the candidate for CalloutAnchor.Left.
        /// </summary>
        private RectF RectLeft()
        {
            return new RectF(
                new PointF(PositionRight().X + Offset, PositionRight().Y - EvvotixNavigatorSize.Y - Offset),
                EvvotixNavigatorSize);
        }

        private PointF PositionLeft()
        {
            return new PointF(
                TotalRect().Left,
                TotalRect().Top + TotalRect().Height / 2 + YOffset);
        }

        /// <summary>
        /// This box lies left of TotalRect. Its corner X is Left - 320 - 10, so its right edge ends
        /// 10 short of the indicators.
        /// </summary>
        private RectF RectRight()
        {
            return new RectF(
                new PointF(PositionLeft().X - EvvotixNavigatorSize.X - Offset, PositionLeft().Y - EvvotixNavigatorSize.Y - Offset),
                EvvotixNavigatorSize);
        }

        /// <summary>
        /// Each rectangle is counted on its own, so an area shared by two overlapping indicators
        /// adds to the sum twice.
        /// </summary>
        private float Overlap(RectF rect, IEnumerable<RectF> rects)
        {
            return rects.Sum(_ => RectF.IntersectionArea(rect, _));
        }

        private float Overlap(RectF rect)
        {
            return RectF.IntersectionArea(ScreenRect(), rect);
        }

        /// <summary>
        /// The working area is read anew on each call and its coordinates are converted to float.
        /// </summary>
        private RectF ScreenRect()
        {
            var area = ScreenUtils.CurrentWorkingArea();
            return new RectF(
                (float)area.Left,
                (float)area.Top,
                (float)area.Width,
                (float)area.Height);
        }

        private IEnumerable<RectF> Rects()
        {
            return _rects;
        }

        private void SetRects(IEnumerable<RectF> value)
        {
            _rects = value;
        }

        private RectF TotalRect()
        {
            return _totalRect;
        }

        private void SetTotalRect(RectF value)
        {
            _totalRect = value;
        }

        private RectF FixedRect()
        {
            return _fixedRect;
        }

        private void SetFixedRect(RectF value)
        {
            _fixedRect = value;
        }
    }
}
