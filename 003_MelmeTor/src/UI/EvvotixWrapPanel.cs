/*
 * Arranges children in rows from left to right, starting a new row when the next child would run
 * past the available width, and adds VerticalGap between rows. MeasureOverride measures every
 * child, computes each child's rectangle and keeps that map in a field. ArrangeOverride places
 * children from the stored map, so arranging relies on an earlier measure pass and ignores the
 * final size it is given. With ResizeToFit set, all children share one size that splits the row
 * width evenly, and the panel reports the bounding box of the rectangles as its size.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting; 
using MelmeTor.Math; 

namespace MelmeTor.UI { 
    public class EvvotixWrapPanel : Panel { 
        /// <summary>
        /// Child-to-rectangle map, written by each measure pass and read by the next arrange pass.
        /// </summary>
        Dictionary<UIElement, Rect> ret = new Dictionary<UIElement, Rect>();

        public EvvotixWrapPanel() {
            // Left alignment keeps the panel at its content width instead of letting its parent
            // stretch it.
            HorizontalAlignment = HorizontalAlignment.Left;
        } 

        /// <summary>
        /// Registered without metadata, so the gap defaults to 0 and changing it does not by itself
        /// start a new layout pass.
        /// </summary>
        public static readonly DependencyProperty VerticalGapProperty = DependencyProperty.Register("VerticalGap", typeof(double), typeof(EvvotixWrapPanel), null);

        public static readonly DependencyProperty ResizeToFitProperty = DependencyProperty.Register("ResizeToFit", typeof(bool), typeof(EvvotixWrapPanel), null);

        protected override Size MeasureOverride(Size availableSize) {
            // A 0 by 0 offer returns at once, without measuring any child and leaving the previous
            // layout map in place.
            if (availableSize.Width == 0 && availableSize.Height == 0) {
                return availableSize;
            }

            foreach (UIElement child in Children) {
                child.Measure(availableSize);
            }

            Func<Size> func = () => {
                ret = CalculateLayout(availableSize);
                return getResultingSize(ret);
            };
            
            // The size reported is the bounding box of the computed rectangles, not the size
            // offered.
            return Execute.Call(func, Execute.Mode.NeverFailLogExceptions);
        }

        private Dictionary<UIElement, Rect> CalculateLayout(Size availableSize) {
            var layout = new Dictionary<UIElement, Rect>();
            var childSize = CalculateChildSize(availableSize);

            double runningWidth = 0;
            double runningY = 0;
            double maxHeightInRun = 0;

            foreach (UIElement child in Children) {

                // With ResizeToFit every child gets the same computed size, whatever its own
                // desired size is.
                Size size = ResizeToFit ? childSize : child.DesiredSize;
                // The wrap test uses the width before this child is added, and the next row starts
                // below the tallest child of the current row.
                if (runningWidth + size.Width > availableSize.Width) {
                    runningWidth = 0;
                    runningY += maxHeightInRun + VerticalGap;
                    maxHeightInRun = 0;
                }

                layout[child] = new Rect(new Point(runningWidth, runningY), size);

                runningWidth += size.Width;
                maxHeightInRun = System.Math.Max(maxHeightInRun, size.Height);
            }

            return layout;
        }

        private Size CalculateChildSize(Size availableSize) {
            Size childSize = new Size();
            if (ResizeToFit) {
                foreach (UIElement child in Children) {
                    Size size = child.DesiredSize;
                    childSize.Width = System.Math.Max(childSize.Width, size.Width);
                    childSize.Height = System.Math.Max(childSize.Height, size.Height);
                }


                // Example: width 350, widest child 100 and five children give floor(3.5) = 3, and
                // the minimum with 5 keeps 3. Each child is then floor(350 / 3) = 116 wide, and
                // three fit per row (348 in all). The maximum with 1 keeps at least one child per
                // row.
                double childrenPerRow = System.Math.Min(System.Math.Floor(MathUtils.DivideSafe(availableSize.Width, childSize.Width)), Children.Count);
                childrenPerRow = System.Math.Max(1, childrenPerRow);
                childSize.Width =System.Math.Floor( availableSize.Width / childrenPerRow);
            }
            return childSize;
        }

        protected override Size ArrangeOverride(Size finalSize) {

            Func<Size> func = () => {
                // Uses the rectangles from the last measure pass, so children added since then are
                // not arranged until measure runs again.
                foreach (KeyValuePair<UIElement, Rect> keyValuePair in ret) {
                    keyValuePair.Key.Arrange(keyValuePair.Value);
                }

                return getResultingSize(ret);
            };

            return Execute.Call(func, Execute.Mode.NeverFailLogExceptions);
        }

        private Size getResultingSize(Dictionary<UIElement, Rect> d) {
            double minX = Double.PositiveInfinity;
            double minY = Double.PositiveInfinity;
            double maxX = Double.NegativeInfinity;
            double maxY = Double.NegativeInfinity;

            foreach (Rect r in d.Values) {
                minX = System.Math.Min(minX, r.Left);
                minY = System.Math.Min(minY, r.Top);
                maxX = System.Math.Max(maxX, r.Right);
                maxY = System.Math.Max(maxY, r.Bottom);
            }

            // Rectangles start at (0,0), so both minimums are 0 once there is a child. Example:
            // two rows of 40-high children with a gap of 10 give a height of 40 + 10 + 40 = 90.
            return new Size(maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Defines the space between the controls.
        /// </summary>
        public double VerticalGap {
            get { return (double)GetValue(VerticalGapProperty); }
            set {
                SetValue(VerticalGapProperty, value);
            }
        }

        /// <summary>
        /// Determines wheter the children must fit in width or not.
        /// </summary>
        public bool ResizeToFit {
            get { return (bool)GetValue(ResizeToFitProperty); }
            set {
                SetValue(ResizeToFitProperty, value);
            }
        }

    }
}
