/*
 * Surrounds a window with eight transparent Thumb controls, four 5x5 corners and four 5-unit edge
 * strips, that resize the window when dragged. At drag start the panel records the pointer in
 * screen coordinates, together with the window's position and size. Each DragDelta then recomputes
 * width, height, Left and Top from those origins instead of accumulating small deltas. Dragging
 * the left or top edge moves the window so the opposite edge stays still, and size never drops
 * below MinWidth or MinHeight.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MelmeTor.UI.CustomWindow
{
    public partial class WindowResizingPanel : Panel
    {
        private sealed partial class WindowResizingThumb : Thumb
        {
            private WindowResizingPosition m_resizingPosition;

            public WindowResizingThumb()
                : base()
            {
                // A transparent background keeps the invisible border hit-testable, so the thumb
                // still receives the mouse; a null background would not.
                FrameworkElementFactory felBorderMask = new FrameworkElementFactory(typeof(Border));

                felBorderMask.SetValue(Border.BackgroundProperty, Brushes.Transparent);

                ControlTemplate ct = new ControlTemplate(typeof(WindowResizingThumb));
                ct.VisualTree = felBorderMask;

                Template = ct;
            }
        }

        /// <summary>
        /// Fixed order: indices 0 to 3 are corners and 4 to 7 are edges, and ArrangeOverride places
        /// each by index, so the order here must match it.
        /// </summary>
        private WindowResizingThumb[] m_thumbs;
        private Window m_window;

        /// <summary>
        /// Set in onThumbDragStart and read by every following delta of the same drag.
        /// </summary>
        private Point m_originMousePoint;
        private Point m_originLocationPoint;
        private Size m_originSize;

        public WindowResizingPanel(Window window)
            : base()
        {
            m_window = window;
            m_thumbs = new WindowResizingThumb[8];
            m_thumbs[0] = buildThumb((WindowResizingPosition.Left | WindowResizingPosition.Top), Cursors.SizeNWSE);     //左上
            m_thumbs[1] = buildThumb((WindowResizingPosition.Right | WindowResizingPosition.Top), Cursors.SizeNESW);    //右上
            m_thumbs[2] = buildThumb((WindowResizingPosition.Left | WindowResizingPosition.Bottom), Cursors.SizeNESW); //左下
            m_thumbs[3] = buildThumb((WindowResizingPosition.Right | WindowResizingPosition.Bottom), Cursors.SizeNWSE);//右下
            m_thumbs[4] = buildThumb(WindowResizingPosition.Left, Cursors.SizeWE);	//左
            m_thumbs[5] = buildThumb(WindowResizingPosition.Top, Cursors.SizeNS);	//顶
            m_thumbs[6] = buildThumb(WindowResizingPosition.Right, Cursors.SizeWE);	//右
            m_thumbs[7] = buildThumb(WindowResizingPosition.Bottom, Cursors.SizeNS);	//底

            foreach (WindowResizingThumb item in m_thumbs)
            {
                Children.Add(item);
            }
        }

        private WindowResizingThumb buildThumb(WindowResizingPosition position, Cursor cursor)
        {
            WindowResizingThumb thumb = new WindowResizingThumb();
            // The stored edge flags are read back in onThumbDraggingDelta to pick which window
            // edges move.
            thumb.setResizingPosition(position);
            thumb.DragStarted += onThumbDragStart;
            thumb.DragDelta += onThumbDraggingDelta;
            thumb.Cursor = cursor;
            return thumb;
        }

        private void onThumbDragStart(object sender, DragStartedEventArgs e)
        {
            // The delta handler converts its point through the same calls, so the difference
            // measures pointer travel even while the window moves under it.
            m_originMousePoint = this.PointToScreen(Mouse.GetPosition(m_window));
            m_originLocationPoint = new Point(m_window.Left, m_window.Top);
            m_originSize = new Size(m_window.Width, m_window.Height);
        }

        private void onThumbDraggingDelta(object sender, DragDeltaEventArgs e)
        {
            WindowResizingThumb thumb = (WindowResizingThumb)sender;
            Point pNew = this.PointToScreen(Mouse.GetPosition(m_window));

            double deltaX = pNew.X - m_originMousePoint.X;
            double deltaY = pNew.Y - m_originMousePoint.Y;

            // The horizontal and vertical flags are tested separately, so a corner such as
            // Left|Top changes both axes; Left is checked before Right.
            if ((thumb.getResizingPosition() & WindowResizingPosition.Left) == WindowResizingPosition.Left)
            {
                // Example: Left 100 and width 800, dragged 50 to the left, give deltaX -50, width
                // 850 and Left 100 + (800 - 850) = 50.
                resizingWindowWidth(m_originSize.Width - deltaX);
                // Left follows the applied width, so the right edge stays put at the minimum size.
                m_window.Left = m_originLocationPoint.X + (m_originSize.Width - m_window.Width);
            }
            else if ((thumb.getResizingPosition() & WindowResizingPosition.Right) == WindowResizingPosition.Right)
            {
                resizingWindowWidth(m_originSize.Width + deltaX);
            }

            if ((thumb.getResizingPosition() & WindowResizingPosition.Top) == WindowResizingPosition.Top)
            {
                resizingWindowHeight((m_originSize.Height - deltaY));
                // As with the left edge, Top shifts by the change in the applied height, keeping
                // the bottom edge fixed.
                m_window.Top = m_originLocationPoint.Y + (m_originSize.Height - m_window.Height);
            }
            else if ((thumb.getResizingPosition() & WindowResizingPosition.Bottom) == WindowResizingPosition.Bottom)
            {
                resizingWindowHeight((m_originSize.Height + deltaY));
            }
        }

        /// <summary>
        /// Clamped to MinWidth, so dragging past it stops shrinking the window.
        /// </summary>
        private void resizingWindowWidth(double value)
        {
            m_window.Width = System.Math.Max(value, m_window.MinWidth);
        }

        private void resizingWindowHeight(double value)
        {
            m_window.Height = System.Math.Max(value, m_window.MinHeight);
        }

        /// <summary>
        /// Corners are 5x5 squares and edges fill the gaps between them; Math.Max keeps sizes
        /// non-negative when the panel is under 10 units. Example at 400x300: the right edge thumb
        /// sits at x 395, y 5, 5 wide and 290 high.
        /// </summary>
        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            //左上
            m_thumbs[0].Arrange(new Rect(0, 0, 5, 5));
            //右上
            m_thumbs[1].Arrange(new Rect(System.Math.Max(finalSize.Width - 5, 0), 0, 5, 5));
            //左下
            m_thumbs[2].Arrange(new Rect(0, System.Math.Max(finalSize.Height - 5, 0), 5, 5));
            //右下
            m_thumbs[3].Arrange(new Rect(System.Math.Max(finalSize.Width - 5, 0), System.Math.Max(finalSize.Height - 5, 0), 5, 5));
            //左
            m_thumbs[4].Arrange(new Rect(0, 5, 5, System.Math.Max(finalSize.Height - 10, 0)));
            //顶
            m_thumbs[5].Arrange(new Rect(5, 0, System.Math.Max(finalSize.Width - 10, 0), 5));
            //右
            m_thumbs[6].Arrange(new Rect(System.Math.Max(finalSize.Width - 5, 0), 5, 5, System.Math.Max(finalSize.Height - 10, 0)));
            //底
            m_thumbs[7].Arrange(new Rect(5, System.Math.Max(finalSize.Height - 5, 0), System.Math.Max(finalSize.Width - 10, 0), 5));
            return finalSize;
        }
    }
}
