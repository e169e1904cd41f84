/*
 * A borderless, transparent, topmost popup window whose opacity is driven by one shared
 * storyboard, so that each notification fades in, holds, decays and fades out, and is then hidden.
 * Setting Visibility is the entry point: the overridden metadata sends Visible to Notify and
 * Hidden or Collapsed to QuickFadeOut. Hovering brings the window back to full opacity, and
 * leaving starts a shorter fade-out. The position is stored as offsets from one corner of a
 * monitor's working area, and these offsets are bound two-way to Left and Top through converters,
 * so dragging the window rewrites them. Every animation path first clears the storyboard, and the
 * HideOnStoryboardEnded flag keeps the Completed-to-Hide handler attached at most once.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MelmeTor.UI.TaskbarNotifier
{
    public class TaskbarNotifier : WindowBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Default distance, in pixels, from the top or bottom edge that
        /// SetCustomScreenCornerDefaults writes into CustomOffsetY.
        /// </summary>
        public const double VERTICAL_NOTIFICATION_OFFSET = 50;
        /// <summary>
        /// Default distance from the left or right edge that SetCustomScreenCornerDefaults writes
        /// into CustomOffsetX.
        /// </summary>
        public const double HORIZONTAL_NOTIFICATION_OFFSET = 20;

        /// <summary>
        /// True exactly while _storyboard_Completed is subscribed to _storyboard.Completed, so that
        /// subscribing and unsubscribing stay paired.
        /// </summary>
        private bool _hideOnStoryboardEnded;
        /// <summary>
        /// Set by Notify and cleared by Hide and QuickFadeOut; the mouse handlers only animate
        /// while it is true, so hovering cannot revive a window that is being dismissed.
        /// </summary>
        private bool _isVisibilityChanged;
        /// <summary>
        /// The single storyboard reused by every opacity animation; its children are replaced each
        /// time an animation starts.
        /// </summary>
        private readonly Storyboard _storyboard;

        //DEPENDENCY PROPERTIES

        public static readonly DependencyProperty EnableFadingProperty
                            = DependencyProperty.Register("EnableFading", typeof(bool),
                                typeof(TaskbarNotifier), new PropertyMetadata(true));

        /// <summary>
        /// When false, FadeOut and MouseLeaveFadeOut run one constant opacity-1 animation lasting
        /// TotalFadeOutDuration ms, FadeIn just sets opacity to 1, and QuickFadeOut hides at once;
        /// with the default total of 0, that animation completes immediately and Completed hides
        /// the window.
        /// </summary>
        public bool EnableFading
        {
            get { return (bool)GetValue(EnableFadingProperty); }
            set { SetValue(EnableFadingProperty, value); }
        }

        //TotalFadeOutDuration has preference over FadeOutBeginDuration + FadeOutEndDuration
        public static readonly DependencyProperty TotalFadeOutDurationProperty
                            = DependencyProperty.Register("TotalFadeOutDuration", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(0.0));

        /// <summary>
        /// Milliseconds; 0 or less means unset. It also serves as the entire display time when
        /// fading is disabled.
        /// </summary>
        public double TotalFadeOutDuration
        {
            get { return (double)GetValue(TotalFadeOutDurationProperty); }
            set { SetValue(TotalFadeOutDurationProperty, value); }
        }

        public static readonly DependencyProperty FadeInDurationProperty
                            = DependencyProperty.Register("FadeInDuration", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(200.0));

        /// <summary>
        /// Milliseconds for the first FadeOut stage, which goes from the current opacity to 1.
        /// </summary>
        public double FadeInDuration
        {
            get { return (double)GetValue(FadeInDurationProperty); }
            set { SetValue(FadeInDurationProperty, value); }
        }

        public static readonly DependencyProperty HoldDurationProperty
                            = DependencyProperty.Register("HoldDuration", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(400.0));

        /// <summary>
        /// Milliseconds spent at full opacity between the fade-in and the decay; no animation is
        /// scheduled for this gap.
        /// </summary>
        public double HoldDuration
        {
            get { return (double)GetValue(HoldDurationProperty); }
            set { SetValue(HoldDurationProperty, value); }
        }

        public static readonly DependencyProperty DecayDurationProperty
                            = DependencyProperty.Register("DecayDuration", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(200.0));

        /// <summary>
        /// Milliseconds for the drop from opacity 1 to DecayLevel.
        /// </summary>
        public double DecayDuration
        {
            get { return (double)GetValue(DecayDurationProperty); }
            set { SetValue(DecayDurationProperty, value); }
        }

        public static readonly DependencyProperty DecayLevelProperty
                            = DependencyProperty.Register("DecayLevel", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(0.9));

        /// <summary>
        /// Opacity (0 to 1) reached after the decay, and the starting level of the first fade-out
        /// stage.
        /// </summary>
        public double DecayLevel
        {
            get { return (double)GetValue(DecayLevelProperty); }
            set { SetValue(DecayLevelProperty, value); }
        }

        public static readonly DependencyProperty FadeOutBeginDurationProperty
                            = DependencyProperty.Register("FadeOutBeginDuration", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(3000.0));

        public double FadeOutBeginDuration
        {
            get 
            {
                // With TotalFadeOutDuration set, three quarters of the computed span go to the
                // first fade-out stage and one quarter to the last. Example: total 2000, fade in
                // 200, hold 400, decay 200 gives 2000 - 200 - 400 - 200 = 1200, so 900 here and
                // 300 in FadeOutEndDuration. The Max keeps the result from going negative.
                if (TotalFadeOutDuration > 0) return System.Math.Max(TotalFadeOutDuration - FadeInDuration - HoldDuration - DecayDuration, 0) / 4 * 3;
                else return (double)GetValue(FadeOutBeginDurationProperty); 
            }
            // The stored value is kept but ignored by the getter while TotalFadeOutDuration is
            // positive.
            set { SetValue(FadeOutBeginDurationProperty, value); }
        }

        public static readonly DependencyProperty FadeOutEndDurationProperty
                            = DependencyProperty.Register("FadeOutEndDuration", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(1000.0));

        /// <summary>
        /// Used as the last stage of both FadeOut and MouseLeaveFadeOut, fading from
        /// FadeOutCrossoverLevel down to 0.
        /// </summary>
        public double FadeOutEndDuration
        {
            get 
            {
                if (TotalFadeOutDuration > 0) return System.Math.Max(TotalFadeOutDuration - FadeInDuration - HoldDuration - DecayDuration, 0) / 4;
                else return (double)GetValue(FadeOutEndDurationProperty); 
            }
            set { SetValue(FadeOutEndDurationProperty, value); }
        }

        public static readonly DependencyProperty FadeOutCrossoverLevelProperty
                            = DependencyProperty.Register("FadeOutCrossoverLevel", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(0.7));

        /// <summary>
        /// Opacity at the hand-over between the two fade-out stages; MouseLeaveFadeOut also fades
        /// straight to this level.
        /// </summary>
        public double FadeOutCrossoverLevel
        {
            get { return (double)GetValue(FadeOutCrossoverLevelProperty); }
            set { SetValue(FadeOutCrossoverLevelProperty, value); }
        }

        public static readonly DependencyProperty MouseEnterDurationProperty
                            = DependencyProperty.Register("MouseEnterDuration", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(100.0));

        /// <summary>
        /// Milliseconds to bring opacity back to 1 when the pointer enters.
        /// </summary>
        public double MouseEnterDuration
        {
            get { return (double)GetValue(MouseEnterDurationProperty); }
            set { SetValue(MouseEnterDurationProperty, value); }
        }

        public static readonly DependencyProperty MouseLeaveDurationProperty
                            = DependencyProperty.Register("MouseLeaveDuration", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(1500.0));

        /// <summary>
        /// Milliseconds to fade from the current opacity to FadeOutCrossoverLevel after the pointer
        /// leaves.
        /// </summary>
        public double MouseLeaveDuration
        {
            get { return (double)GetValue(MouseLeaveDurationProperty); }
            set { SetValue(MouseLeaveDurationProperty, value); }
        }

        public static readonly DependencyProperty FadeOutQuickDurationProperty
                            = DependencyProperty.Register("FadeOutQuickDuration", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(200.0));

        /// <summary>
        /// Milliseconds for the fade to 0 when Visibility is set to Hidden or Collapsed.
        /// </summary>
        public double FadeOutQuickDuration
        {
            get { return (double)GetValue(FadeOutQuickDurationProperty); }
            set { SetValue(FadeOutQuickDurationProperty, value); }
        }

        public static readonly DependencyProperty ScreenCornerProperty
                            = DependencyProperty.Register("ScreenCorner", typeof(ScreenCorner),
                                typeof(TaskbarNotifier), new PropertyMetadata(ScreenCorner.BottomRight));

        /// <summary>
        /// Mouse and Custom are handled specially by PlaceOnScreen; any other corner resets the
        /// offsets to their defaults on every placement.
        /// </summary>
        public ScreenCorner ScreenCorner
        {
            get { return (ScreenCorner)GetValue(ScreenCornerProperty); }
            set { SetValue(ScreenCornerProperty, value); }
        }

        public static readonly DependencyProperty CustomOffsetXProperty
                            = DependencyProperty.Register("CustomOffsetX", typeof(double),
                                typeof(TaskbarNotifier), new PropertyMetadata(0.0));

        /// <summary>
        /// Distance from the left or right working-area edge chosen by CustomOffsetScreenCorner;
        /// NaN in either offset makes a Custom placement fall back to bottom-right defaults.
        /// </summary>
        public double CustomOffsetX
        {
            get { return (double)GetValue(CustomOffsetXProperty); }
            set { SetValue(CustomOffsetXProperty, value); }
        }

        public static readonly DependencyProperty CustomOffsetYProperty
                    = DependencyProperty.Register("CustomOffsetY", typeof(double),
                        typeof(TaskbarNotifier), new PropertyMetadata(0.0));

        /// <summary>
        /// Distance from the top or bottom working-area edge chosen by CustomOffsetScreenCorner;
        /// TakeCareOfMouse adds 60 to it when the window would cover the pointer.
        /// </summary>
        public double CustomOffsetY
        {
            get { return (double)GetValue(CustomOffsetYProperty); }
            set { SetValue(CustomOffsetYProperty, value); }
        }

        public static readonly DependencyProperty CustomOffsetScreenTopProperty
                    = DependencyProperty.Register("CustomOffsetScreenTop", typeof(double),
                        typeof(TaskbarNotifier), new PropertyMetadata(0.0));

        /// <summary>
        /// Top of the working area the offsets are measured in; TakeCareOfTaskBar snaps it to the
        /// working area found at this point.
        /// </summary>
        public double CustomOffsetScreenTop
        {
            get { return (double)GetValue(CustomOffsetScreenTopProperty); }
            set { SetValue(CustomOffsetScreenTopProperty, value); }
        }

        public static readonly DependencyProperty CustomOffsetScreenLeftProperty
                    = DependencyProperty.Register("CustomOffsetScreenLeft", typeof(double),
                        typeof(TaskbarNotifier), new PropertyMetadata(0.0));

        public double CustomOffsetScreenLeft
        {
            get { return (double)GetValue(CustomOffsetScreenLeftProperty); }
            set { SetValue(CustomOffsetScreenLeftProperty, value); }
        }

        public static readonly DependencyProperty CustomOffsetScreenCornerProperty
                            = DependencyProperty.Register("CustomOffsetScreenCorner", typeof(ScreenCorner),
                                typeof(TaskbarNotifier), new PropertyMetadata(ScreenCorner.BottomRight));

        /// <summary>
        /// Selects which edges CustomOffsetX and CustomOffsetY are measured from; it is set
        /// automatically in Mouse mode and for fixed corners.
        /// </summary>
        public ScreenCorner CustomOffsetScreenCorner
        {
            get { return (ScreenCorner)GetValue(CustomOffsetScreenCornerProperty); }
            set { SetValue(CustomOffsetScreenCornerProperty, value); }
        }

        public static readonly DependencyProperty MouseLeaveAnimationDisabledProperty
                            = DependencyProperty.Register("MouseLeaveAnimationDisabled", typeof(bool),
                                typeof(TaskbarNotifier), new PropertyMetadata(false));

        public bool MouseLeaveAnimationDisabled
        {
            get { return (bool)GetValue(MouseLeaveAnimationDisabledProperty); }
            set 
            {
                SetValue(MouseLeaveAnimationDisabledProperty, value);

                // Turning the animation back on while the pointer is already outside starts the
                // fade-out now, because no MouseLeave event would arrive to start it.
                if (!value && !IsMouseOver)
                {
                    MouseLeaveFadeOut();
                }
            }
        }

        public TaskbarNotifier()
        {
            _storyboard = new Storyboard();

            // Lets a replaced data context be disposed and the notification restarted; see
            // DataContextChangedEvent.
            DataContextChanged += DataContextChangedEvent;

            //window settings

            WindowStartupLocation = WindowStartupLocation.Manual;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            // A fully transparent background together with AllowsTransparency leaves only the
            // content visible.
            Background = new SolidColorBrush(new Color { A = 0 });
            AllowsTransparency = true;
            ShowInTaskbar = false;
            Topmost = true;
            // Showing the window does not take focus away from the window the user is working in.
            ShowActivated = false;

            // The window starts invisible, and FadeOut animates from the current opacity, so the
            // first notification fades in from 0.
            Opacity = 0;

            //EVENTS
            MouseDown += DragWindow;
        }

        /// <summary>
        /// Replaces the Visibility metadata for this type, with default Hidden and a callback, so
        /// assigning Visibility starts Notify or QuickFadeOut instead of only showing or hiding.
        /// </summary>
        static TaskbarNotifier()
        {
            var metadata = new FrameworkPropertyMetadataWithoutBasePropertyChanged(
                Visibility.Hidden, OnVisibilityPropertyChanged);

            VisibilityProperty.OverrideMetadata(typeof(TaskbarNotifier), metadata);
        }

        /// <summary>
        /// Marks the window as notified so the hover handlers act, positions it, restarts the full
        /// fade timeline, and then hands Visible to the metadata's NotifyBasePropertyChanged.
        /// </summary>
        public void Notify()
        {
            IsVisibilityChanged = true;

            // Before the first layout the render size is zero, so placement waits for
            // OnRenderSizeChanged.
            if (RenderSize.Width > 0 && RenderSize.Height > 0)
            {
                PlaceOnScreen(RenderSize);
            }

            FadeOut();            
            RaiseBasePropertyChanged();
        }

        /// <summary>
        /// Resets everything a later Notify depends on: the hover flag, opacity 0 for the next
        /// fade-in, and a stopped storyboard.
        /// </summary>
        public void Hide()
        {
            IsVisibilityChanged = false;
            Opacity = 0;
            _storyboard.Stop();
            base.Hide();
        }

        /// <summary>
        /// Builds four back-to-back stages with cumulative begin times. With the defaults: 0–200 ms
        /// to opacity 1, hold until 600, 600–800 down to 0.9, 800–3800 down to 0.7, 3800–4800 down
        /// to 0; Completed then hides the window.
        /// </summary>
        private void FadeOut()
        {             
            CleanStoryboard();

            if (EnableFading)
            {
                _storyboard.Children.Add(CreateDoubleAnimation(0, FadeInDuration, Opacity, 1));
                _storyboard.Children.Add(CreateDoubleAnimation(FadeInDuration + HoldDuration, DecayDuration, 1, DecayLevel));
                _storyboard.Children.Add(CreateDoubleAnimation(FadeInDuration + HoldDuration + DecayDuration, FadeOutBeginDuration, DecayLevel, FadeOutCrossoverLevel));
                _storyboard.Children.Add(CreateDoubleAnimation(FadeInDuration + HoldDuration + DecayDuration + FadeOutBeginDuration, FadeOutEndDuration, FadeOutCrossoverLevel, 0));
            }
            else
            {
                // A 1-to-1 animation keeps the window fully opaque for TotalFadeOutDuration ms,
                // and its completion hides the window.
                _storyboard.Children.Add(CreateDoubleAnimation(0, TotalFadeOutDuration, 1, 1));
            }

            // The hide handler has to be attached before Begin so the end of this timeline hides
            // the window.
            CompletedStoryboardAssignment();
            _storyboard.Begin();
        }

        /// <summary>
        /// No Completed handler is attached here, and CleanStoryboard has already removed the
        /// previous one, so a hovered window stays at opacity 1 until the pointer leaves.
        /// </summary>
        private void FadeIn()
        {
            CleanStoryboard();

            if (EnableFading)
            {
                _storyboard.Children.Add(CreateDoubleAnimation(0, MouseEnterDuration, Opacity, 1));
                _storyboard.Begin();
            }
            else
            {
                Opacity = 1.0;
            }
        }

        /// <summary>
        /// Two stages: with the defaults, the current opacity goes to 0.7 over 1500 ms, then 0.7 to
        /// 0 over 1000 ms, and the window is hidden at 2500 ms.
        /// </summary>
        private void MouseLeaveFadeOut()
        {
            CleanStoryboard();

            if (EnableFading)
            {
                _storyboard.Children.Add(CreateDoubleAnimation(0, MouseLeaveDuration, Opacity, FadeOutCrossoverLevel));
                _storyboard.Children.Add(CreateDoubleAnimation(MouseLeaveDuration, FadeOutEndDuration, FadeOutCrossoverLevel, 0));
            }
            else
            {
                _storyboard.Children.Add(CreateDoubleAnimation(0, TotalFadeOutDuration, 1, 1));
            }

            CompletedStoryboardAssignment();
            _storyboard.Begin();
        }

        //must be called in UI thread
        private void QuickFadeOut()
        {
            // Cleared first so that mouse events during the quick fade do not restart a longer
            // animation.
            IsVisibilityChanged = false;

            if (EnableFading)
            {
                CleanStoryboard();
                _storyboard.Children.Add(CreateDoubleAnimation(0, FadeOutQuickDuration, Opacity, 0));
                CompletedStoryboardAssignment();
                _storyboard.Begin();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Times are in milliseconds. Every animation targets this window's Opacity and has an
        /// explicit From, so each stage starts at a known level.
        /// </summary>
        private DoubleAnimation CreateDoubleAnimation(double beginTime, double duration, double from, double to)
        {
            var toReturn = new DoubleAnimation
            {
                BeginTime = TimeSpan.FromMilliseconds(beginTime),
                Duration = new Duration(TimeSpan.FromMilliseconds(duration)),
                From = from,
                To = to
            };

            Storyboard.SetTarget(toReturn, this);
            Storyboard.SetTargetProperty(toReturn, new PropertyPath("Opacity"));

            return toReturn;
        }

        /// <summary>
        /// Stops and empties the storyboard only when it has children. It always detaches the hide
        /// handler, so the next animation hides the window only if its caller attaches the handler
        /// again.
        /// </summary>
        private void CleanStoryboard()
        {
            if (_storyboard.Children.Count > 0)
            {
                _storyboard.Stop();
                _storyboard.Children.Clear();
            }

            if (HideOnStoryboardEnded)
            {
                DontHideOnStoryboardEnded();
            }
        }

        /// <summary>
        /// The flag guard stops a second subscription, which would otherwise run Hide once per
        /// attached copy.
        /// </summary>
        private void CompletedStoryboardAssignment()
        {
            if (!HideOnStoryboardEnded)
            {
                _storyboard.Completed += _storyboard_Completed;
                HideOnStoryboardEnded = true;
            }
        }

        private void DontHideOnStoryboardEnded()
        {
            if (HideOnStoryboardEnded)
            {
                _storyboard.Completed -= _storyboard_Completed;
                HideOnStoryboardEnded = false;
            }
        }

        /// <summary>
        /// Reached only after an animation that attached the handler has finished; Hide then resets
        /// the notifier for the next Notify.
        /// </summary>
        private void _storyboard_Completed(object sender, EventArgs e)
        {
            Hide();         
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            // Only a notifier that is currently shown by Notify reacts; a window that is fading
            // out quickly or is hidden does not.
            if (IsVisible && IsVisibilityChanged)
            {
                FadeIn();
            }

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            if (IsVisible && IsVisibilityChanged && !MouseLeaveAnimationDisabled)
            {
                MouseLeaveFadeOut();
            }

            base.OnMouseEnter(e);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Re-placement is needed because right and bottom anchoring subtract the window size,
            // and the bindings carry that size to the converters.
            PlaceOnScreen(sizeInfo.NewSize);
        }

        public override void Align()
        {            
            // Re-runs placement with the current render size, for example after the screen layout
            // changes.
            PlaceOnScreen(RenderSize);
        }

        /// <summary>
        /// Mouse mode computes the corner and offsets from the pointer, a fixed corner resets to
        /// its defaults, and Custom keeps the user's offsets unless one is NaN. The first two then
        /// move away from the pointer, and all cases are clamped to the working area and rebound.
        /// </summary>
        protected void PlaceOnScreen(Size windowSize)
        {
            if (ScreenCorner == ScreenCorner.Mouse)
            {
                SetAutomaticCustomScreenCorner(windowSize);
                TakeCareOfMouse(windowSize);
            }
            else if (ScreenCorner != ScreenCorner.Custom)
            {
                SetCustomScreenCornerDefaults(ScreenCorner);
                TakeCareOfMouse(windowSize);
            }
            else if (double.IsNaN(CustomOffsetX) || double.IsNaN(CustomOffsetY))
            {
                SetCustomScreenCornerDefaults(ScreenCorner.BottomRight);
            }

            TakeCareOfTaskBar(windowSize);
            PlaceBindings(windowSize);
        }

        /// <summary>
        /// Uses a point 10 px below and right of the pointer, and picks the corner from the
        /// working-area half that the window's centre would fall in. For a 1920x1040 area at 0,0, a
        /// 300x100 window and the pointer at 1800,1000: point 1810,1010, centre x 1960 &gt; 960 and
        /// y 1060 &gt; 520, so bottom-right with X = 110 and Y = 30.
        /// </summary>
        private void SetAutomaticCustomScreenCorner(Size windowSize)
        {
            var point = ScreenUtils.MousePosition() + new Vector(10, 10);
            var workingArea = ScreenUtils.WorkingArea(point.X, point.Y);
            CustomOffsetScreenLeft = workingArea.Left;
            CustomOffsetScreenTop = workingArea.Top;

            var localPoint = new Point(point.X - workingArea.Left, point.Y - workingArea.Top);
            var left = localPoint.X + windowSize.Width / 2 < workingArea.Width / 2;
            var top = localPoint.Y + windowSize.Height / 2 < workingArea.Height / 2;

            CustomOffsetScreenCorner = ScreenCornerUtils.Create(left, top);
            CustomOffsetX = left ? localPoint.X : workingArea.Width - localPoint.X;
            CustomOffsetY = top ? localPoint.Y : workingArea.Height - localPoint.Y;
        }

        /// <summary>
        /// Puts the window 20 px from the side and 50 px from the top or bottom edge of the current
        /// working area, at the given corner.
        /// </summary>
        private void SetCustomScreenCornerDefaults(ScreenCorner screenCorner)
        {
            var primaryWorkingArea = ScreenUtils.CurrentWorkingArea();

            CustomOffsetScreenCorner = screenCorner;
            CustomOffsetScreenLeft = primaryWorkingArea.Left;
            CustomOffsetScreenTop = primaryWorkingArea.Top;
            CustomOffsetX = HORIZONTAL_NOTIFICATION_OFFSET;
            CustomOffsetY = VERTICAL_NOTIFICATION_OFFSET;
        }

        /// <summary>
        /// Snaps the stored screen origin to the working area found there, then resets an offset to
        /// 0 when it is negative or when more than half the window would lie past the far edge. For
        /// example, in a 1920-wide area with a 300-wide window, any X above 1770 becomes 0.
        /// </summary>
        private void TakeCareOfTaskBar(Size windowSize)
        {
            var workingArea = ScreenUtils.WorkingArea(CustomOffsetScreenLeft, CustomOffsetScreenTop);

            if (workingArea.Left != CustomOffsetScreenLeft)
            {
                CustomOffsetScreenLeft = workingArea.Left;
            }

            if (workingArea.Top != CustomOffsetScreenTop)
            {
                CustomOffsetScreenTop = workingArea.Top;
            }

            if (CustomOffsetY > workingArea.Height - windowSize.Height / 2 || CustomOffsetY < 0)
            {
                CustomOffsetY = 0;
            }

            if (CustomOffsetX > workingArea.Width - windowSize.Width / 2 || CustomOffsetX < 0)
            {
                CustomOffsetX = 0;
            }
        }

        /// <summary>
        /// Computes where the window's top-left would land from the corner and offsets; if that
        /// rectangle contains the pointer, the window moves 60 px further from its top or bottom
        /// edge.
        /// </summary>
        private void TakeCareOfMouse(Size windowSize)
        {
            var computedWorkingArea = ScreenUtils.CurrentWorkingArea();

            var topLeft = new Point(
                ScreenCornerUtils.IsLeft(CustomOffsetScreenCorner) ? computedWorkingArea.Left + CustomOffsetX : computedWorkingArea.Right - CustomOffsetX - windowSize.Width,
                ScreenCornerUtils.IsTop(CustomOffsetScreenCorner) ? computedWorkingArea.Top + CustomOffsetY : computedWorkingArea.Bottom - CustomOffsetY - windowSize.Height);

            var mousePosition = ScreenUtils.MousePosition();

            var windowRect = new Rect(topLeft, windowSize);

            if (windowRect.Contains(mousePosition))
            {
                CustomOffsetY += 60;
            }
        }

        /// <summary>
        /// Rebinding on every placement refreshes the size passed in ConverterParameter. TwoWay
        /// makes a change to Left or Top, such as one from DragMove, flow back into the offsets
        /// through the converters.
        /// </summary>
        private void PlaceBindings(Size windowSize)
        {
            SetBinding(WindowBase.LeftProperty, new Binding("CustomOffsetX")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                Converter = new CustomOffsetXToScreenLeftConverter(),
                ConverterParameter = new CustomPositionContext() { Window = this, Height = windowSize.Height, Width = windowSize.Width }
            });

            SetBinding(WindowBase.TopProperty, new Binding("CustomOffsetY")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                Converter = new CustomOffsetYToScreenTopConverter(),
                ConverterParameter = new CustomPositionContext() { Window = this, Height = windowSize.Height, Width = windowSize.Width }
            });
        }

        private void DragWindow(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Dragging switches a fixed corner to Custom so the next placement keeps the
                // dragged offsets instead of resetting them; Mouse mode stays as it is.
                if (ScreenCorner != ScreenCorner.Custom && ScreenCorner != ScreenCorner.Mouse)
                {
                    ScreenCorner = ScreenCorner.Custom;
                }
                DragMove();
            }
        }

        /// <summary>
        /// Uses reflection to find a public method named Dispose on the outgoing context and calls
        /// it. A visible window is notified again so the new content restarts the timeline. The
        /// first assignment, when there is no old value, does neither.
        /// </summary>
        private void DataContextChangedEvent(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null)
            {
                var disposeMethod = e.OldValue.GetType().GetMethod("Dispose");
                if (disposeMethod != null)
                {
                    disposeMethod.Invoke(e.OldValue, null);
                }

                if (IsVisible && e.NewValue != null)
                {
                    Notify();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The metadata callback is static, so it forwards to the instance that owns the changed
        /// value.
        /// </summary>
        private static void OnVisibilityPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as TaskbarNotifier).OnVisibilityPropertyChanged((Visibility)args.NewValue);
        }

        private void OnVisibilityPropertyChanged(Visibility newValue)
        {
            switch (newValue)
            {
                case Visibility.Visible: Notify(); break;

                case Visibility.Collapsed:
                case Visibility.Hidden: QuickFadeOut(); break;
            }
        }

        private void RaiseBasePropertyChanged()
        {
            // The cast relies on the metadata override made in the static constructor.
            var metadata = VisibilityProperty.GetMetadata(this) as FrameworkPropertyMetadataWithoutBasePropertyChanged;
            metadata.NotifyBasePropertyChanged(this, VisibilityProperty, Visibility, Visibility.Visible);
        }

        private bool HideOnStoryboardEnded
        {
            get
            {
                return _hideOnStoryboardEnded;
            }
            set
            {
                _hideOnStoryboardEnded = value;
            }
        }

        private bool IsVisibilityChanged
        {
            get
            {
                return _isVisibilityChanged;
            }
            set
            {
                _isVisibilityChanged = value;
            }
        }

        /// <summary>
        /// Copies the delegate to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null handler.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
