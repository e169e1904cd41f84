/*
 * Runs a command when a configured key and modifier combination is pressed on the calling thread,
 * and swallows that keystroke. The constructor installs the hook at once. Windows then calls
 * HookCallback for each key message, which either executes the command or passes the message on.
 * Dispose or the finalizer removes the hook.
 */
using System;
using System.Windows.Input;

namespace MelmeTor.Os
{
    public class ShortcutHook : IDisposable
    {
        private const int KeyboardHookId = 2;

        private readonly Hotkey _hotkey;

        private readonly ICommand _command;
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable and is not
        /// collected while the hook is installed.
        /// </summary>
        private readonly LowLevelKeyboardProc _hookProc;
        private bool _disposed;

        private IntPtr _hookHandle = IntPtr.Zero;

        public ShortcutHook(Hotkey hotkey, ICommand command)
        {
            _hotkey = hotkey;
            _command = command;
            _hookProc = HookCallback;
            InstallHook();
        }

        ~ShortcutHook()
        {
            Dispose(false);
        }

        public delegate int LowLevelKeyboardProc(
            int nCode, IntPtr wParam, IntPtr lParam);

        private void InstallHook()
        {
            // Passing the current thread id limits the hook to this thread's input, so the object
            // must be created on the thread it watches.
            _hookHandle = ShortcutHookNativeMethods.SetWindowsHookEx(KeyboardHookId, _hookProc,
                IntPtr.Zero, ShortcutHookNativeMethods.GetCurrentThreadId());
        }

        private void RemoveHook()
        {
            // A hook that was never installed (its constructor failed) has nothing to remove; the
            // finalizer of such an object must not throw.
            if (_hookHandle == IntPtr.Zero) return;
            ShortcutHookNativeMethods.UnhookWindowsHookEx(_hookHandle);
            _hookHandle = IntPtr.Zero;
        }

        private int HookCallback(int nCode, nint wParam, nint lParam)
        {
            if (nCode < 0)
                return (int) ShortcutHookNativeMethods.CallNextHookEx(_hookHandle, nCode, wParam, lParam);

            if (nCode == 0)
            {
                // Bit 31 of lParam is the transition state, and zero means a press, so key
                // releases never trigger the command.
                var isKeyDown = ((long) lParam & -2147483648L) == 0;

                var key = (Keys) (int) wParam;

                if (isKeyDown && ModifiersMatch((long) lParam))
                    if (key == _hotkey.Key)
                        try
                        {
                            if (_command.CanExecute(null))
                            {
                                _command.Execute(null);
                                // Returning nonzero without calling the next hook swallows the
                                // keystroke.
                                return 1;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A throwing command is logged, and the key then passes on as if
                            // unmatched.
                            Logging.Logger.LogException(ex);
                        }
            }
            return (int) ShortcutHookNativeMethods.CallNextHookEx(_hookHandle, nCode, wParam, lParam);
        }

        private bool ModifiersMatch(long keyFlags)
        {
            // Each XOR is true when a modifier's pressed state matches whether the hotkey requires
            // it. For example, Control held and required gives true ^ false. Alt comes from bit 29
            // of lParam.
            return ((Functions.IsKeyDown(System.Windows.Forms.Keys.ControlKey) ^
                     ((_hotkey.Modifiers & Modifiers.Control) == 0)) &&
                    (Functions.IsKeyDown(System.Windows.Forms.Keys.ShiftKey) ^
                     ((_hotkey.Modifiers & Modifiers.Shift) == 0)) &&
                    ((keyFlags & 0x20000000) == 0x20000000) ^
                    ((_hotkey.Modifiers & Modifiers.Alt) == 0));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Both dispose paths unhook, and the flag makes repeated calls harmless.
            if (_disposed) return;
            RemoveHook();
            _disposed = true;
        }
    }
}
