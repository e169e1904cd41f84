/*
 * Shows standard WPF message boxes titled with the publisher and product name, attached to a
 * visible application window when one exists. Each call first shows a tiny transparent helper
 * window and looks for an owner other than that helper. It then shows the box modally, with or
 * without an owner, and closes the helper once the box returns.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Localization;

namespace MelmeTor.UI
{
    public class MessageBox
    {
        public static void ShowMessage(LocalizedText text)
        {
            ShowMessage(text.ToString());
        }

        /// <summary>
        /// Without a visible owner the box is shown unowned. In both cases the helper window is
        /// closed after the user dismisses the box.
        /// </summary>
        public static void ShowMessage(string message)
        {
            Window windowToRedirect = CreateWindow();
            Window owner = GetUnderlyingWindow(windowToRedirect);

            if (owner == null)
            {
                System.Windows.MessageBox.Show(message, GetMessageBoxTitle());
            }
            else
            {
                System.Windows.MessageBox.Show(owner, message, GetMessageBoxTitle());
            }
            

            windowToRedirect.Close();
        }

        /// <summary>
        /// Same flow as the string overload, but with the caller's button set. It returns the
        /// button the user pressed.
        /// </summary>
        public static MessageBoxResult ShowMessage(LocalizedText text, MessageBoxButton button)
        {
            Window windowToRedirect = CreateWindow();
            Window owner = GetUnderlyingWindow(windowToRedirect);
            MessageBoxResult result;
            if (owner == null)
            {
                result = System.Windows.MessageBox.Show(text.ToString(), GetMessageBoxTitle(), button);
            }
            else
            {
                result = System.Windows.MessageBox.Show(owner, text.ToString(), GetMessageBoxTitle(), button);
            }
            windowToRedirect.Close();

            return result;
        }

        /// <summary>
        /// Prefers the main window when it is visible, and otherwise takes the first visible
        /// application window other than the helper. Returns null when there is no current
        /// Application or no such window.
        /// </summary>
        private static Window GetUnderlyingWindow(Window windowToRedirect)
        {
            Window owner = null;
            if (System.Windows.Application.Current != null)
            {
                if (System.Windows.Application.Current.MainWindow != null && System.Windows.Application.Current.MainWindow.Visibility == Visibility.Visible)
                {
                    owner = System.Windows.Application.Current.MainWindow;
                }
                else
                {
                    owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.Visibility == Visibility.Visible && w != windowToRedirect);
                }
            }
            return owner;
        }

        private static string GetMessageBoxTitle()
        {
            // The publisher and product name are joined by one space.
            return string.Format("{0} {1}", AppInfo.Product.PublisherName, AppInfo.Product.ProductName);
        }

        /// <summary>
        /// A borderless, transparent 1 by 1 window at the top-left corner, hidden from the taskbar.
        /// It is shown before being returned, and the caller must close it.
        /// </summary>
        private static Window CreateWindow()
        {
            Window windowToRedirect = new Window()
            {
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                WindowStyle = WindowStyle.None,
                Top = 0,
                Left = 0,
                Width = 1,
                Height = 1,
                ShowInTaskbar = false
            };
            windowToRedirect.Show();
            return windowToRedirect;
        }
    }
}
