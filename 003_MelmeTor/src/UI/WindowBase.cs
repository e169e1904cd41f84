/*
 * Extends the WPF window with screen alignment, with a position and size that can be set through
 * dependency properties, and with close handling. Align places the window on the screen from its
 * two alignment values and its current rendered size. Setting WindowPosition or WindowSize copies
 * the point into Left/Top or Width/Height through property-changed callbacks. OnClosing lets only
 * hidden windows really close; a shown window stays open and is either hidden or left to
 * CommandClose.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MelmeTor.UI.ViewManager;
using MelmeTor.Math;
using MelmeTor.Logging;

namespace MelmeTor.UI {
    public class WindowBase : Window {
        public WindowBase() {
        }

        /// <summary>
        /// Both alignments default to None, so Align does nothing until at least one axis is set.
        /// </summary>
        public static readonly DependencyProperty AlignementVerticalProperty = DependencyProperty.Register("AlignementVertical", typeof(WindowAlignmentVertical), typeof(WindowBase), new PropertyMetadata(WindowAlignmentVertical.None));
        public static readonly DependencyProperty AlignementHorizontalProperty = DependencyProperty.Register("AlignementHorizontal", typeof(WindowAlignmentHorizontal), typeof(WindowBase), new PropertyMetadata(WindowAlignmentHorizontal.None));

        /// <summary>
        /// The changed callback runs on each new value, so a bound position or size moves or
        /// resizes the window as its source changes.
        /// </summary>
        public static readonly DependencyProperty WindowPositionProperty = DependencyProperty.Register("WindowPosition", typeof(PointF), typeof(WindowBase), new PropertyMetadata(SetWindowPosition));
        public static readonly DependencyProperty WindowSizeProperty = DependencyProperty.Register("WindowSize", typeof(PointF), typeof(WindowBase), new PropertyMetadata(SetWindowSize));
        public static readonly DependencyProperty CommandCloseProperty = DependencyProperty.Register("CommandClose", typeof(ICommand), typeof(WindowBase), new PropertyMetadata(null));

        public virtual void Align() {
            if (AlignmentVertical == WindowAlignmentVertical.None && AlignmentHorizontal == WindowAlignmentHorizontal.None) {
                return;
            }

            // Example: a screen height of 1080 and an ActualHeight of 400 give Top 340 for Center
            // and 680 for Bottom.
            Size s = ScreenUtils.ScreenSize();

            // An axis left at None keeps its current coordinate while the other axis is still set.
            // ActualHeight and ActualWidth are 0 before the window has been laid out, so placing
            // it before that uses a size of 0.
            switch (AlignmentVertical) {
                case WindowAlignmentVertical.Top:
                    this.Top = 0;
                    break;
                case WindowAlignmentVertical.Center:
                    this.Top = (s.Height - this.ActualHeight) / 2;
                    break;
                case WindowAlignmentVertical.Bottom:
                    this.Top = (s.Height - this.ActualHeight);
                    break;
            }

            switch (AlignmentHorizontal) {
                case WindowAlignmentHorizontal.Left:
                    this.Left = 0;
                    break;
                case WindowAlignmentHorizontal.Center:
                    this.Left = (s.Width - this.ActualWidth) / 2;
                    break;
                case WindowAlignmentHorizontal.Right:
                    this.Left = (s.Width - this.ActualWidth);
                    break;
            }
        }

        public WindowAlignmentVertical AlignmentVertical {
            get { return (WindowAlignmentVertical)GetValue(AlignementVerticalProperty); }
            set { SetValue(AlignementVerticalProperty, value); }
        }

        public WindowAlignmentHorizontal AlignmentHorizontal {
            get { return (WindowAlignmentHorizontal)GetValue(AlignementHorizontalProperty); }
            set { SetValue(AlignementHorizontalProperty, value); }
        }


        public PointF WindowPosition {
            get { return (PointF)GetValue(WindowPositionProperty); }
            set { SetValue(WindowPositionProperty, value); }
        }

        private static void SetWindowPosition(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e) {
            var wb = d as WindowBase;
            // The new value is read back from the property, not taken from the event args. X goes
            // to Left and Y to Top, and a value for which IsNotNull is false leaves the window
            // where it is.
            PointF p = wb.WindowPosition;
            if (p.IsNotNull()) {
                wb.Left = p.X;
                wb.Top = p.Y;
            }
        }

        public PointF WindowSize {
            get { return (PointF)GetValue(WindowSizeProperty); }
            set { SetValue(WindowSizeProperty, value); }
        }

        private static void SetWindowSize(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e) {

            var wb = d as WindowBase;

            // X becomes Width and Y becomes Height, and a value for which IsNotNull is false
            // leaves the size unchanged.
            PointF p = wb.WindowSize;
            if (p.IsNotNull()) {
                wb.Width = p.X;
                wb.Height = p.Y;
            }
        }



        public ICommand CommandClose {
            get { return (ICommand)GetValue(CommandCloseProperty); }
            set { SetValue(CommandCloseProperty, value); }
        }

        protected override void OnClosing(CancelEventArgs e) {
            // A hidden window closes: that is a view registry dropping it.
            if (!IsVisible) {
                base.OnClosing(e);
                return;
            }
            // Closing a shown window is cancelled, so the window is only hidden or left to CommandClose.
            // When the command succeeds, visibility is not changed here.
            e.Cancel = true;
            if (CommandClose.IsNotNull()) {
                try {
                    // Runs with a null parameter and without asking CanExecute first; hiding the
                    // window or keeping it visible is up to the command.
                    CommandClose.Execute(null);
                }
                catch (Exception ex) {
                    Logger.LogException(ex);
                    // A failing command still hides the window, so the close request is not lost.
                    Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else {
                Visibility = System.Windows.Visibility.Hidden;
            }
            // Closing handlers and the base class see e.Cancel already set to true.
            base.OnClosing(e);
        }
    }
}
