using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace MelmeTor.UI
{
    /// <summary>
    /// Screen sizes and positions in WPF device-independent units, except where a method says
    /// otherwise.
    /// </summary>
    public static class ScreenUtils
    {
        public static Size ScreenSize()
        {
            return new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
        }

        /// <summary>
        /// The work area of the primary screen, that is the screen without the task bar.
        /// </summary>
        public static Rect CurrentWorkingArea()
        {
            return SystemParameters.WorkArea;
        }

        /// <summary>
        /// The work area of the screen that contains the point (x, y), or the nearest screen.
        /// </summary>
        public static Rect WorkingArea(double x, double y)
        {
            var scaling = ScreenScalingFast();
            var area = System.Windows.Forms.Screen.FromPoint(
                new System.Drawing.Point((int)(x * scaling.X), (int)(y * scaling.Y))).WorkingArea;
            return new Rect(area.Left / scaling.X, area.Top / scaling.Y, area.Width / scaling.X, area.Height / scaling.Y);
        }

        public static Point MousePosition()
        {
            var scaling = ScreenScalingFast();
            var position = System.Windows.Forms.Control.MousePosition;
            return new Point(position.X / scaling.X, position.Y / scaling.Y);
        }

        /// <summary>
        /// Pixels per device-independent unit on each axis, read from the desktop's DPI, e.g.
        /// (1.5, 1.5) at 144 DPI.
        /// </summary>
        public static Point ScreenScalingFast()
        {
            using (var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                return new Point(graphics.DpiX / 96.0, graphics.DpiY / 96.0);
            }
        }

        /// <summary>
        /// True when the foreground window covers its whole screen, e.g. a presentation being
        /// shown or a full-screen video. The desktop and the shell window never count. Where
        /// user32 is missing there is no such window, and the answer is false.
        /// </summary>
        public static bool IsForegroundWindowFullScreen()
        {
            try
            {
                var hwnd = GetForegroundWindow();
                if (hwnd == IntPtr.Zero || hwnd == GetDesktopWindow() || hwnd == GetShellWindow())
                {
                    return false;
                }
                RECT rect;
                if (!GetWindowRect(hwnd, out rect))
                {
                    return false;
                }
                var bounds = System.Windows.Forms.Screen.FromHandle(hwnd).Bounds;
                return rect.Left <= bounds.Left && rect.Top <= bounds.Top &&
                       rect.Right >= bounds.Right && rect.Bottom >= bounds.Bottom;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        private static extern IntPtr GetShellWindow();

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);
    }
}
