using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

using MelmeTor.Logging;

namespace CalvaTia.Configuration.Models
{
    /// <summary>
    /// Waits for a specific window.
    /// </summary>
    public class DesktopWindowCloser
    {
        private static class NativeMethods
        {
            /// <summary>
            /// Enumerates all top-level windows of the screen by passing the handle to each window, in turn, to an application-defined callback function. 
            /// </summary>
            /// <param name="hDesktop">The handle of the opened desktop. E.g. the handle opened within EnumDesktops.</param> 
            /// <param name="lpEnumCallbackFunction">Pointer to an application-defined callback function. </param>
            /// <param name="lParam">Application-defined value to be passed to the callback function. </param>
            [DllImport("user32.dll", SetLastError = false, CharSet = CharSet.Unicode)]
            public static extern bool EnumDesktopWindows(IntPtr hDesktop, EnumDesktopWindowsDelegate lpEnumCallbackFunction, Int32 lParam);

            /// <summary>
            /// Retrieves the length, in characters, of the specified window's title bar text (if the window has a title bar)
            /// </summary>
            /// <param name="hWnd">Window handle</param>
            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern int GetWindowTextLength(IntPtr hWnd);

            /// <summary>
            /// Copies the text of the specified window's title bar (if it has one) into a buffer
            /// </summary>
            /// <param name="hWnd">Window handle</param>
            /// <param name="windowTitle">Output</param>
            /// <param name="maxLength">Max length of title</param>
            [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern int GetWindowText(IntPtr hWnd, StringBuilder windowTitle, int maxLength);

            /// <summary>
            /// Sends the specified message to a window or windows
            /// </summary>
            /// <param name="hWnd">Window handle</param>
            /// <param name="msg">An Integer representing a Windows Message</param>
            /// <param name="wParam">Additional information passed with the message.</param>
            /// <param name="lParam">Additional information passed with the message.</param>
            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam);

            /// <summary>
            /// Window procedure used with EnumDesktopWindows.
            /// </summary>
            /// <param name="wnd">Window handle</param>
            /// <param name="param">Defined argument passed in EnumDesktopWindows</param>
            /// <returns>True to continue the enumeration.</returns>
            public delegate bool EnumDesktopWindowsDelegate(IntPtr wnd, int param);
        }

        /// <summary>
        /// A list of window handles of which exists before the close-window method is called.
        /// </summary>
        private readonly List<IntPtr> _priorWindowHandles;

        /// <summary>
        /// A list of window handles to close.
        /// </summary>
        private readonly List<IntPtr> _windowHandlesToClose;

        /// <summary>
        /// The window title variants to close.
        /// </summary>
        private readonly IEnumerable<string> _windowTitles;

        /// <summary>
        /// Initializes a new instance of the <see cref="DesktopWindowCloser"/> class.
        /// </summary>
        /// <param name="windowTitleVariants">The window titles to close.</param>
        public DesktopWindowCloser(params string[] windowTitleVariants)
        {
            _windowTitles = windowTitleVariants;
            _priorWindowHandles = new List<IntPtr>();
            _windowHandlesToClose = new List<IntPtr>();
            // Snapshot pass: windows that already carry a matching title are recorded as prior, so
            // only windows opened after construction are ever closed.
            NativeMethods.EnumDesktopWindows(IntPtr.Zero, EnumCloseHandleWindows, 0);
        }

        /// <summary>
        /// Waits for a period of time for a window with the title that was specified during construction.
        /// Stops waiting if the window was found.
        /// </summary>
        /// <param name="timeout">The maximum time to wait and search for a window or window-closing-capability respectively.</param>
        public void WaitForMatchingWindowAndClose(TimeSpan timeout)
        {
            // Any failure is logged and swallowed; the caller cannot tell a timeout from an error.
            try
            {
                Logger.Instance.Debug("Looking for PowerPoint windows with one of the following titles: '{0}'", string.Join("', '", _windowTitles.Select(s => "*" + s + "*")));

                // The deadline uses UTC so clock changes for daylight saving do not stretch or cut
                // the wait.
                var timeoutTime = DateTime.UtcNow + timeout;
                bool closed = false;

                // Polls every 250 ms; with a 2 second timeout that is about 8 scans, and a zero or
                // negative timeout skips the loop entirely.
                while (!closed && DateTime.UtcNow < timeoutTime)
                {
                    // wait for window to match a name
                    if (EnumClosePredicate())
                    {
                        // One successful close ends the wait; windows appearing later are left
                        // open.
                        closed = true;
                        CloseCandidates();
                    }

                    // wait before searching again
                    Thread.Sleep(250);
                }

                if (!closed)
                {
                    // Logs seconds as a double, e.g. a 1.5 second timeout prints 1.5.
                    Logger.Debug("Could not close a window within time-out of '{0}' seconds.", timeout.TotalSeconds);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Enum desktop window predicate.
        /// </summary>
        private bool EnumClosePredicate()
        {
            // Cleared before each scan so handles from an earlier poll that have since closed are
            // not messaged again.
            _windowHandlesToClose.Clear();
            NativeMethods.EnumDesktopWindows(IntPtr.Zero, EnumCloseHandleWindows, 1);

            // True only if at least one matching window is not in the construction-time snapshot.
            return _windowHandlesToClose.Except(_priorWindowHandles).Any();
        }

        /// <summary>
        /// Close all candidates.
        /// </summary>
        private void CloseCandidates()
        {
            // Only newly appeared windows are messaged; pre-existing ones with the same title stay
            // open.
            foreach (var handle in _windowHandlesToClose.Except(_priorWindowHandles))
            {
                // SendMessage blocks until the target window handles the close request.
                NativeMethods.SendMessage(handle, 0x10 /* WM_CLOSE */, IntPtr.Zero, IntPtr.Zero);
                Logger.Debug("Window found and closed");
            }
        }

        /// <summary>
        /// Matches the whole title exactly against the variants; the asterisks shown in the log are
        /// not applied as wildcards here.
        /// </summary>
        private bool EnumCloseHandleWindows(IntPtr wnd, int param)
        {
            var len = NativeMethods.GetWindowTextLength(wnd);
            // One extra character leaves room for the terminating null that GetWindowText writes.
            var builder = new StringBuilder(len + 1);
            NativeMethods.GetWindowText(wnd, builder, builder.Capacity);
            if (_windowTitles.Contains(builder.ToString()))
            {
                switch (param)
                {
                    // Param 0 marks the construction snapshot, 1 marks a polling scan; other
                    // values are ignored.
                    case 0: _priorWindowHandles.Add(wnd); break;
                    case 1: _windowHandlesToClose.Add(wnd); break;
                }
            }
            // Always returns true so the enumeration visits every top-level window.
            return true;
        }
    }
}
