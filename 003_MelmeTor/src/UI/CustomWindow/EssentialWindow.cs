/*
 * A borderless, transparent WPF window base that draws its own minimize, restore, maximize and
 * close buttons, and adds header dragging, Enter/Escape commands, an edge-resizing panel and a
 * rounded frame. The constructor builds the buttons and wires the window events. On Loaded, the
 * buttons go into a placeholder supplied by an override or found by template name, and the header
 * gets its mouse handlers. Button visibility is derived from ResizeMode. Size, location and state
 * changes recompute State2, which also detects snapping to the left or right edge. Its setter then
 * re-applies the corner radius, margins and resizing panel. A Win32 hook on WM_GETMINMAXINFO
 * limits the maximized bounds to the monitor's work area.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Interop;

namespace MelmeTor.UI.CustomWindow
{
    // Math alone would name the namespace MelmeTor.Math here.
    using Math = System.Math;

    /// <summary>
    /// 自定义的基础窗口，可以设置按钮等的自定义显示
    /// </summary>
    [TemplatePart(Name = "PART_DropShadowBorder", Type = typeof(Border)), 
     TemplatePart(Name = "PART_WindowBorder", Type = typeof(Border))]
    public abstract class EssentialWindow : WindowBase
    {
        /// <summary>
        /// Added to PART_TopGrid only while ResizeMode is CanResize, and removed and set to null
        /// otherwise; null means no edge thumbs are present.
        /// </summary>
        protected WindowResizingPanel _resizingAdorner;
        //窗体按钮
        protected WindowButtonState _minimizeButtonState;
        /// <summary>
        /// These state fields back the button-state properties below, whose setters push each
        /// change to the matching buttons; assigning a field directly leaves the buttons unchanged.
        /// </summary>
        protected WindowButtonState _maximizeButtonState;
        protected WindowButtonState _closeButtonState;
        /// <summary>
        /// Created in the constructor before any event is wired, so handlers that touch these
        /// buttons never see null; restore and maximize share the WindowButtonMaximize type and
        /// differ only in their Click handlers and in which one is made visible.
        /// </summary>
        protected Button _minimizeButton;
        protected Button _restoreButton;
        protected Button _maximizeButton;
        protected Button _closeButton;
        /// <summary>
        /// The horizontal StackPanel holding the four buttons; it enters the visual tree only when
        /// onLoaded sets it as the placeholder's child.
        /// </summary>
        protected UIElement _windowButtons;

        /// <summary>
        /// Managed mirror of the Win32 MONITORINFO structure; being a class, it is passed by
        /// reference, so GetMonitorInfo fills rcMonitor and rcWork in place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)] 
        public class MONITORINFO 
        { 
            /// <summary>
            /// Win32 requires cbSize to hold the structure size before GetMonitorInfo is called, so
            /// every new instance is ready to pass as is.
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO)); 
            public RECT rcMonitor; 
            public RECT rcWork; 
            public int dwFlags = 0; 
        }
        
        /// <summary>
        /// Sequential int fields in Win32 RECT order, so it marshals directly inside MONITORINFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)] 
        public struct RECT 
        { 
            public int left; 
            public int top; 
            public int right; 
            public int bottom;

            /// <summary>
            /// All four edges zero; ToString prints the short Empty form when a rectangle equals
            /// this.
            /// </summary>
            public static readonly RECT Empty = new RECT();

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            public RECT(RECT rcSrc)
            {
                this.left = rcSrc.left;
                this.top = rcSrc.top;
                this.right = rcSrc.right;
                this.bottom = rcSrc.bottom;
            }

            /// <summary>
            /// Width is absolute (left 30, right 10 gives 20), while Height below is a plain bottom
            /// minus top.
            /// </summary>
            public int Width
            {
                get 
                {
                    return Math.Abs(this.right - this.left);
                }
            }

            public int Height
            {
                get
                {
                    return this.bottom - this.top;
                }
            }

            /// <summary>
            /// True for zero or negative extent on either axis; RECT(0, 0, 0, 5) is empty because
            /// left equals right.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    return left >= right || top >= bottom;
                }
            }

            public override string ToString()
            {
                if (this == EssentialWindow.RECT.Empty)
                {
                    return "RECT {Empty}";
                }
                return "RECT { left : " + this.left + " / top : " + this.top + " / right : " + this.right + " / bottom : " + this.bottom + " }";
            }

            /// <summary>
            /// Any object that is not a RECT, including null, compares unequal; otherwise all four
            /// edges must match exactly.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is RECT))
                {
                    return false;
                }
                return (this == ((RECT) obj));
            }

            /// <summary>
            /// Sums the edges, so distinct rectangles can collide: (1,2,3,4) and (4,3,2,1) both
            /// hash to 10, and Equals tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                return (((this.left.GetHashCode() + this.top.GetHashCode()) + this.right.GetHashCode()) + this.bottom.GetHashCode());
            }

            public static bool operator ==(RECT rect1, RECT rect2)
            {
                return (((rect1.left == rect2.left) && (rect1.top == rect2.top)) && (rect1.right == rect2.right) && (rect1.bottom == rect2.bottom));
            }

            public static bool operator !=(RECT rect1, RECT rect2)
            {
                return !(rect1 == rect2);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y) 
            {
                this.x = x;
                this.y = y;
            }
        }
 
        /// <summary>
        /// Mirrors Win32 MINMAXINFO; the field order must stay as declared because WmGetMinMaxInfo
        /// reads and writes it through Marshal at the pointer the system passes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        /// <summary>
        /// Fills the MONITORINFO passed in for the given monitor handle; its return value is not
        /// checked by the caller.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, EssentialWindow.MONITORINFO lpmi);

        /// <summary>
        /// Returns the handle of the display the window lies on; the flags argument selects the
        /// fallback when it lies on none.
        /// </summary>
        [DllImport("User32.dll")]
        internal static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);


        /// <summary>
        /// Order matters: the buttons are built before the handlers that use them are wired.
        /// WindowStyle is set to None before AllowsTransparency, because WPF rejects a transparent
        /// window with any other style.
        /// </summary>
        protected EssentialWindow()
            : base()
        {
            _windowButtons = buildWindowButtonsPlaceholder();

            WindowStyle = WindowStyle.None;
            
            CornerRadius = new CornerRadius(5);
            AllowsTransparency = true;

            // Window raises no event for ResizeMode changes, so a property descriptor watches it;
            // the descriptor holds a reference to this window until onClosed removes the handler.
            DependencyPropertyDescriptor.FromProperty(ResizeModeProperty, typeof(EssentialWindow))
                .AddValueChanged(this, onResizeModeChanged);
            Closed += onClosed;

            //当窗体大小状态改变
            StateChanged += onStateChanged;

            //当窗体获得焦点
            this.Activated += onActivated;

            //当焦点离开窗体
            this.Deactivated += onDeactivated;

            //当窗体初始化完成
            this.Loaded += onLoaded;

            this.IsVisibleChanged += onVisibleChanged;

            // StateChanged has two handlers: onStateChanged swaps restore/maximize visibility, and
            // this one recomputes State2.
            StateChanged += onWindowStateChanged;

            // Size and location changes also recompute State2, so snapping to a screen edge, which
            // leaves WindowState Normal, is still detected.
            SizeChanged += onSizeChanged;

            LocationChanged += onLocationChanged;

            SourceInitialized += onSourceInitialized; //解决最大化位置始终偏移的问题
        }

        #region Dependency Properties

        /// <summary>
        /// 窗体相应 Enter 的命令
        /// </summary>
        public static readonly DependencyProperty CommandDefaultProperty =
            DependencyProperty.Register("CommandDefault", typeof(ICommand), typeof(EssentialWindow), new UIPropertyMetadata(null));

        /// <summary>
        /// 窗体相应 ESC 的命令
        /// </summary>
        public static readonly DependencyProperty CommandCancelProperty =
             DependencyProperty.Register("CommandCancel", typeof(ICommand), typeof(EssentialWindow));

        /// <summary>
        /// A finer state than WindowState, assigned by updateWindowState; it adds snapped-left and
        /// snapped-right cases and decides the frame layout.
        /// </summary>
        public static readonly DependencyProperty State2Property =
            DependencyProperty.Register("State2", typeof(WindowState2), typeof(EssentialWindow));

        /// <summary>
        /// 窗体圆角角度(通常情况下，最大化后的窗口不会产生窗口的圆角)
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(EssentialWindow));

        /// <summary>
        /// 标题栏高度
        /// </summary>
        public static readonly DependencyProperty TitleBarHeightProperty =
            DependencyProperty.Register("TitleBarHeight", typeof(double), typeof(EssentialWindow), new PropertyMetadata(46d));
        #endregion

        /// <summary>
        /// 最小化按钮的状态
        /// </summary>
        public WindowButtonState MinimizeButtonState
        {
            get
            {
                return _minimizeButtonState;
            }
            set
            {
                // Only real changes reach the button; assigning the current value again does
                // nothing.
                if (_minimizeButtonState != value)
                {
                    _minimizeButtonState = value;

                    OnWindowButtonStateChange(value, _minimizeButton);
                }
            }
        }

        /// <summary>
        /// 最大化按钮的状态
        /// </summary>
        public WindowButtonState MaximizeButtonState
        {
            get
            {
                return _maximizeButtonState;
            }
            set
            {
                if (_maximizeButtonState != value)
                {
                    // One state drives both the restore and the maximize button; which of the two
                    // is actually shown is then decided by onStateChanged from WindowState.
                    _maximizeButtonState = value;

                    OnWindowButtonStateChange(value, _restoreButton);

                    OnWindowButtonStateChange(value, _maximizeButton);
                }
            }
        }

        /// <summary>
        /// 关闭按钮的状态
        /// </summary>
        public WindowButtonState CloseButtonState
        {
            get
            {
                return _closeButtonState;
            }
            set
            {
                if (_closeButtonState != value)
                {
                    _closeButtonState = value;

                    OnWindowButtonStateChange(value, _closeButton);
                }
            }
        }

        /// <summary>
        /// Executed by onWindowPreviewKeyDown when Enter is pressed anywhere in the window and
        /// CanExecute(null) returns true.
        /// </summary>
        public ICommand CommandDefault
        {
            get
            {
                return (ICommand)GetValue(CommandDefaultProperty);
            }
            set
            {
                SetValue(CommandDefaultProperty, value);
            }
        }

        /// <summary>
        /// Counterpart of CommandDefault for the Escape key.
        /// </summary>
        public ICommand CommandCancel
        {
            get
            {
                return (ICommand)GetValue(CommandCancelProperty);
            }
            set
            {
                SetValue(CommandCancelProperty, value);
            }
        }

        public WindowState2 State2
        {
            get
            {
                return (WindowState2)GetValue(State2Property);
            }
            set
            {
                // Equal values return early, so the frame is re-laid out only when the computed
                // state actually differs.
                if (value != State2)
                {
                    SetValue(State2Property, value);

                    // Calls the parameterless overload, which re-applies corners, margins and the
                    // resizing panel; the overload taking (sender, e) is the StateChanged handler
                    // that recomputes State2 instead.
                    onWindowStateChanged();
                }
            }
        }

        /// <summary>
        /// Set to 5 in the constructor; onWindowStateChanged sets the border radii directly to 5 or
        /// 0 rather than reading this property.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }

        public double TitleBarHeight
        {
            get
            {
                return (double)GetValue(TitleBarHeightProperty);
            }
            set
            {
                SetValue(TitleBarHeightProperty, value);
            }
        }

        //正常出现这个窗体
        private void onLoaded(object sender, RoutedEventArgs e)
        {
            // A subclass override wins; otherwise a Decorator named WindowButtonsPlaceholder is
            // looked up in the template; with neither, the buttons are never shown.
            Decorator placeholder = GetWindowButtonsPlaceholder();
            if (placeholder == null) placeholder = findWindowButtonsPlaceholder();
            if (placeholder != null)
            {
                placeholder.Child = _windowButtons;
                // Raising StateChanged runs both onStateChanged and the State2 handler, so the
                // restore/maximize swap and State2 match the current WindowState once the buttons
                // are in the tree.
                OnStateChanged(new EventArgs()); //刷新布局
            }

            // Same lookup for the header: override first, then a template element named
            // WindowHeader; without one the window can neither be dragged nor double-click
            // toggled.
            UIElement header = GetWindowHeader();
            if (header == null) header = findWindowHeader();
            if (header != null)
            {
                header.MouseDown += onHeaderMouseLeftButtonDown;
                header.MouseMove += onHeaderMouseMove;
            }

            // Derives the three button states and the spacing between buttons from the current
            // ResizeMode.
            updateWindowButtonsState();

            // The template parts exist by now, so this applies the frame for the current State2
            // and adds the resizing panel when needed.
            onWindowStateChanged();

            // Enter/Escape handling is attached only here, so keys pressed before Loaded do not
            // run the commands.
            this.PreviewKeyDown += onWindowPreviewKeyDown;

            this.Activate();
        }

        private void onActivated(object sender, EventArgs e)
        {
        }

        private void onDeactivated(object sender, EventArgs e)
        {
        }

        //主窗体的可见属性在true和false之间转换
        private void onVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                if (WindowState != WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;  //发生最小化过,则还原
                }

                Activate();		 //通知操作系统激活当前窗口，每次使窗体出现要调用，不然有些功能可能无法正常使
                Focus();		 //统一窗体当前焦点,这两个方法有时可以保证该窗体出现时，用户快捷键能正常交互(不加的话，窗体有时会出现失去交互性) 
            }
        }

        /// <summary>
        /// Only Normal and Maximized are handled; while minimized, both buttons keep their last
        /// visibility. With the maximize state None, neither branch makes a button visible.
        /// </summary>
        private void onStateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Normal)
            {
                _restoreButton.Visibility = Visibility.Collapsed;
                if (_maximizeButtonState != WindowButtonState.None) 
                {
                    _maximizeButton.Visibility = Visibility.Visible;
                }
            }
            else if (WindowState == System.Windows.WindowState.Maximized)
            {                                 
                _maximizeButton.Visibility = Visibility.Collapsed;
                if (_maximizeButtonState != WindowButtonState.None)
                {
                    _restoreButton.Visibility = Visibility.Visible;
                }
            }
        }

        #region Button's

        /// <summary>
        /// Override to supply the Decorator that receives the window buttons; returning null falls
        /// back to the template lookup in onLoaded.
        /// </summary>
        protected virtual Decorator GetWindowButtonsPlaceholder()
        {
            return null;
        }

        /// <summary>
        /// Override to supply the element used for dragging and double-click maximizing; null falls
        /// back to the template element named WindowHeader.
        /// </summary>
        protected virtual UIElement GetWindowHeader()
        {
            return null;
        }

        //从当前模版里找到命名为WindowButtonsPlaceholder的组件
        private Decorator findWindowButtonsPlaceholder()
        {
            // Yields null when the template has no element of that name or it is not a Decorator.
            return Template.FindName("WindowButtonsPlaceholder", this) as Decorator;
        }

        //从当前模版里找到命名为WindowHeader的组件
        private UIElement findWindowHeader()
        {
            return Template.FindName("WindowHeader", this) as UIElement;
        }

        /// <summary>
        /// The buttons have IsTabStop false so keyboard focus skips them; left to right the order
        /// is minimize, restore, maximize, close, and visibility decides which of restore and
        /// maximize shows.
        /// </summary>
        private UIElement buildWindowButtonsPlaceholder()
        {
            _minimizeButton = new WindowButtonMinimize()
            {
                IsTabStop = false,
            };
            _minimizeButton.Click += OnButtonMinimize_Click;

            _restoreButton = new WindowButtonMaximize()
            {
                IsTabStop = false,
            };
            _restoreButton.Click += OnButtonRestore_Click;

            _maximizeButton = new WindowButtonMaximize()
            {
                IsTabStop = false,
            };
            _maximizeButton.Click += OnButtonMaximize_Click;

            _closeButton = new WindowButtonClose()
            {
                IsTabStop = false,
            };
            _closeButton.Click += OnButtonClose_Click;

            StackPanel sp = new StackPanel();
            {
                sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                sp.VerticalAlignment = VerticalAlignment.Center;
                sp.Children.Add(_minimizeButton);
                sp.Children.Add(_restoreButton);
                sp.Children.Add(_maximizeButton);
                sp.Children.Add(_closeButton);
            }

            return sp;
        }

        #endregion

        #region Getter's

        /// <summary>
        /// These template getters return null until the template is applied, or when the named part
        /// is missing or of another type; onWindowStateChanged checks the first two for null.
        /// </summary>
        public Border DropShadowBorder()
        {
            return GetTemplateChild("PART_DropShadowBorder") as Border;
        }

        public Border WindowBorder()
        {
            return GetTemplateChild("PART_WindowBorder") as Border;
        }

        public Grid TopGrid()
        {
            return GetTemplateChild("PART_TopGrid") as Grid;
        }

        #endregion

        /// <summary>
        /// All four ResizeMode values are handled, so every call assigns all three states. The
        /// 7-unit left margin separates each visible button from its left neighbour, and the first
        /// or hidden buttons get zero.
        /// </summary>
        private void updateWindowButtonsState()
        {
            switch (ResizeMode)
            {
                case ResizeMode.NoResize:
                    {
                        MinimizeButtonState = WindowButtonState.None;
                        MaximizeButtonState = WindowButtonState.None;

                        CloseButtonState = WindowButtonState.Normal;

                        _minimizeButton.Margin = new Thickness(0);
                        _restoreButton.Margin = new Thickness(0);
                        _maximizeButton.Margin = new Thickness(0);
                        _closeButton.Margin = new Thickness(7, 0, 0, 0);
                    }
                    break;
                case ResizeMode.CanMinimize:
                    {
                        // CanMinimize keeps minimize and hides maximize.
                        MinimizeButtonState = WindowButtonState.Normal;
                        MaximizeButtonState = WindowButtonState.None;

                        CloseButtonState = WindowButtonState.Normal;

                        _minimizeButton.Margin = new Thickness(0);
                        _restoreButton.Margin = new Thickness(0);
                        _maximizeButton.Margin = new Thickness(0);
                        _closeButton.Margin = new Thickness(7, 0, 0, 0);
                    }
                    break;
                case ResizeMode.CanResize:
                case ResizeMode.CanResizeWithGrip:
                    {
                        MinimizeButtonState = WindowButtonState.Normal;
                        MaximizeButtonState = WindowButtonState.Normal;

                        CloseButtonState = WindowButtonState.Normal;

                        _minimizeButton.Margin = new Thickness(0);
                        _restoreButton.Margin = new Thickness(7, 0, 0, 0);
                        _maximizeButton.Margin = new Thickness(7, 0, 0, 0);
                        _closeButton.Margin = new Thickness(7, 0, 0, 0);
                    }
                    break;
            }
        }

        /// <summary>
        /// Recomputes State2 from WindowState, position and size against SystemParameters.WorkArea,
        /// with a tolerance under 2 units. Example with a 1920x1040 work area: Left 0, Top 0 and
        /// 960x1040 gives SnappedLeft. Left 960, Top 0 and 960x1040 gives SnappedRight, since 960 +
        /// 960 matches 1920.
        /// </summary>
        private void updateWindowState()
        {
            const int maximumDelta = 2;

            if (WindowState == WindowState.Normal)
            {
                // The width test keeps a window filling the whole work area from counting as
                // SnappedLeft; at Left 0 it also fails the SnappedRight test and stays Normal.
                if (Left == 0 &&
                    Top == 0 &&
                    Math.Abs(ActualHeight - SystemParameters.WorkArea.Height) < maximumDelta &&
                    Math.Abs(ActualWidth - SystemParameters.WorkArea.Width) >= maximumDelta)
                {
                    State2 = WindowState2.SnappedLeft;
                }
                else if (
                    Left > maximumDelta &&
                    Top == 0 &&
                    Math.Abs(ActualHeight - SystemParameters.WorkArea.Height) < maximumDelta &&
                    Math.Abs((Left + ActualWidth) - SystemParameters.WorkArea.Width) < maximumDelta)
                {
                    State2 = WindowState2.SnappedRight;
                }
                else
                {
                    State2 = WindowState2.Normal;
                }
            }
            else if (WindowState == WindowState.Maximized)
            {
                State2 = WindowState2.Maximized;
            }
            else if (WindowState == WindowState.Minimized)
            {
                State2 = WindowState2.Minimized;
            }
        }

        /// <summary>
        /// Returns early until the template supplies both borders. Normal gets a 5-unit rounded
        /// frame with margin and padding; every other State2 (maximized, minimized, snapped) sets
        /// them to zero so the content reaches the edges.
        /// </summary>
        private void onWindowStateChanged()
        {
            if (DropShadowBorder() == null || WindowBorder() == null)
            {
                return;
            }

            if (State2 == WindowState2.Normal)
            {
                DropShadowBorder().CornerRadius = new CornerRadius(5);
                DropShadowBorder().Margin = new Thickness(5);

                WindowBorder().CornerRadius = new CornerRadius(5);
                WindowBorder().Padding = new Thickness(5);
            }
            else
            {
                DropShadowBorder().CornerRadius = new CornerRadius(0);
                DropShadowBorder().Margin = new Thickness(0);

                WindowBorder().CornerRadius = new CornerRadius(0);
                WindowBorder().Padding = new Thickness(0);
            }

            // Only the exact CanResize mode adds the edge-thumb panel; any other mode, including
            // CanResizeWithGrip, removes it. The panel is created once and reused while the mode
            // stays CanResize, and the template must contain PART_TopGrid as a Grid for either
            // branch.
            if (ResizeMode == System.Windows.ResizeMode.CanResize)
            {
                if (_resizingAdorner == null)
                {
                    _resizingAdorner = new WindowResizingPanel(this);

                    TopGrid().Children.Add(_resizingAdorner);
                }
            }
            else if (_resizingAdorner != null)
            {
                TopGrid().Children.Remove(_resizingAdorner);
                _resizingAdorner = null;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            DropShadowBorder();
            WindowBorder();
            TopGrid();
        }

        protected virtual void OnButtonMinimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        protected virtual void OnButtonRestore_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Normal;
        }

        protected virtual void OnButtonMaximize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Maximized;
        }

        protected virtual void OnButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Normal shows and enables, Disabled shows but disables, and None collapses and leaves
        /// IsEnabled as it was; any other value changes nothing.
        /// </summary>
        protected virtual void OnWindowButtonStateChange(WindowButtonState state, Button button)
        {
            switch (state)
            {
                case WindowButtonState.Normal:
                    {
                        button.Visibility = Visibility.Visible;
                        button.IsEnabled = true;
                    }
                    break;
                case WindowButtonState.Disabled:
                    {
                        button.Visibility = Visibility.Visible;
                        button.IsEnabled = false;
                    }
                    break;
                case WindowButtonState.None:
                    {
                        button.Visibility = Visibility.Collapsed;
                    }
                    break;
            }
        }

        /// <summary>
        /// The window handle exists only from SourceInitialized on, so the message hook is attached
        /// here.
        /// </summary>
        private void onSourceInitialized(object sender, EventArgs e)
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;
            HwndSource.FromHwnd(handle).AddHook(WindowProc);
        }

        /// <summary>
        /// Marking WM_GETMINMAXINFO handled stops default processing of it, and zero is the result
        /// that message expects once processed; all other messages pass on with handled left false.
        /// </summary>
        private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 36)             //36 0x24 WM_GETMINMAXINFO  窗口大小改变的消息  
            {
                WmGetMinMaxInfo(hwnd, lParam);
                handled = true;
            }		 
            return (IntPtr)0;
        }
		 
		/// <summary>
		/// Rewrites the maximize rectangle so a maximized borderless window covers its monitor's
		/// work area rather than the whole monitor. Example: on monitor 0,0,1920,1080 with a
		/// 40-pixel bar at the bottom, the work area is 0,0,1920,1040, giving ptMaxPosition (0,0)
		/// and ptMaxSize 1920x1040; a 60-pixel bar on the left gives position (60,0) and size
		/// 1860x1080.
		/// </summary>
		private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
		{
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));

			int MONITOR_DEFAULTTONEAREST = 2;

            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);

			// Without a monitor handle, the structure is written back unchanged, keeping the
			// system's values.
			if (monitor != IntPtr.Zero) 
			{
                MONITORINFO monitorInfo = new MONITORINFO();
                GetMonitorInfo(monitor, monitorInfo);

                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;
                mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);
			}

            // Copies the edited local structure back into the system's buffer; without this the
            // new limits would never take effect.
            Marshal.StructureToPtr(mmi, lParam, true);
		}

        /// <summary>
        /// Ignored before Loaded, because onLoaded performs the same two steps itself once the
        /// buttons and template parts are in place.
        /// </summary>
        private void onResizeModeChanged(object sender, EventArgs e)
        {
            if (IsLoaded)
            {
                updateWindowButtonsState();
                onWindowStateChanged();
            }
        }

        /// <summary>
        /// Removes the descriptor handler added in the constructor so it no longer references this
        /// window.
        /// </summary>
        private void onClosed(object sender, EventArgs e)
        {
            DependencyPropertyDescriptor.FromProperty(ResizeModeProperty, typeof(EssentialWindow))
                .RemoveValueChanged(this, onResizeModeChanged);
        }

        private void onWindowStateChanged(object sender, EventArgs e)
        {
            updateWindowState();
        }

        private void onSizeChanged(object sender, SizeChangedEventArgs e)
        {
            updateWindowState();
        }

        private void onLocationChanged(object sender, EventArgs e)
        {
            updateWindowState();
        }

        #region Event Handlers

        /// <summary>
        /// Attached to MouseDown, so it sees every mouse button; only a left double-click toggles
        /// between Maximized and Normal, and only while the maximize state is Normal rather than
        /// Disabled or None.
        /// </summary>
        private void onHeaderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MaximizeButtonState != WindowButtonState.Normal) return;

            if (e.LeftButton == MouseButtonState.Pressed && e.ClickCount == 2)
            {
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                }
                else
                {
                    WindowState = WindowState.Maximized;
                }
            }
        }

        /// <summary>
        /// WPF's DragMove throws unless the left button is held, so the check comes first.
        /// </summary>
        private void onHeaderMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove(); //使得用户可以拖动窗口
            }
        }

        /// <summary>
        /// Each key needs its command set and CanExecute(null) true; the event is not marked
        /// handled, so focused controls still receive the key.
        /// </summary>
        private void onWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return && Utils.IsNotNull(this.CommandDefault) && this.CommandDefault.CanExecute(null))
            {
                this.CommandDefault.Execute(null);
            }
            else if (e.Key == Key.Escape && Utils.IsNotNull(this.CommandCancel) && this.CommandCancel.CanExecute(null))
            {
                this.CommandCancel.Execute(null);
            }
        }
        #endregion
    }
}
