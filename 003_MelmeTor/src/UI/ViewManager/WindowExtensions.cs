using System.Windows;

namespace MelmeTor.UI.ViewManager {
    public static class WindowExtensions {
        public static void AlignCenter(this WindowBase window) {
            Align(window, WindowAlignmentVertical.Center, WindowAlignmentHorizontal.Center);
        }

        public static void AlignBottomRight(this WindowBase window) {
            Align(window, WindowAlignmentVertical.Bottom, WindowAlignmentHorizontal.Right);
        }

        /// <summary>
        /// Both alignments are set before Align runs, so the window uses the new pair. Passing None
        /// for both leaves the position unchanged.
        /// </summary>
        public static void Align(this WindowBase window, WindowAlignmentVertical v, WindowAlignmentHorizontal h) {
            window.AlignmentHorizontal = h;
            window.AlignmentVertical = v;
            window.Align();
        }


        public static void ShowWithMode(this Window window, WindowShowMode mode) {
            switch (mode) {
                case WindowShowMode.Normal:
                    window.Show();
                    // au cas où il serait restrored 
                    window.WindowState = WindowState.Normal;
                    window.Activate();
                    window.Focus();
                    break;
                case WindowShowMode.Maximized:
                    // The state is set before Show, so the window opens already maximized.
                    window.WindowState = WindowState.Maximized;
                    window.Show();
                    window.Activate();
                    window.Focus();
                    break;
                // A notifier is shown without Activate or Focus, so it does not take focus from
                // the current window.
                case WindowShowMode.Notifier:
                    // retour en mode normal
                    window.Show();
                    window.WindowState = WindowState.Normal;
                    break;
                case WindowShowMode.Modal:
                    // Si une fenêtre est affichée en Modal et qu'elle demande aussi une autre page Modal,
                    // on doit remonter la première fenêtre, sinon crash énorme y'a de tout sur stackoverflow/msdn

                    // Verify if the window is visible, braaa, braaa
                    if (!window.IsVisible) {
                        // ShowDialog blocks until the window closes, and WPF throws if the window
                        // is already visible, hence the IsVisible check.
                        window.ShowDialog();
                    }
                    else {
                        // Pour le moment, on switche plutot en mode normal,
                        // mais il faudra pouvouir demander la fenête la plus haute sur la pile
                        window.Activate();
                    }
                    break;
            }
        }
    }
}
