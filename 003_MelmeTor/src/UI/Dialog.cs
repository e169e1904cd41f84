/*
 * A window that opens centred on screen and, when a subclass supplies a TextBox through
 * FocusElement, runs DefaultCommand when Enter is released in that box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MelmeTor.UI
{
    public class Dialog : Window
    {
        public Dialog()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            Loaded += onLoaded;
        }

        private void onLoaded(object sender, RoutedEventArgs e)
        {
            // FocusElement is called up to three times here, so an override should return the same
            // element each time.
            if (FocusElement() != null && FocusElement() is TextBox)
            {
                FocusElement().KeyUp += onFocusElementKeyUp;
            }
        }

        protected virtual FrameworkElement FocusElement()
        {
            return null;
        }

        protected virtual ICommand DefaultCommand()
        {
            return null;
        }

        private void onFocusElementKeyUp(object sender, KeyEventArgs e)
        {
			// The command is fetched on every key-up, and nothing runs unless it exists and
			// CanExecute(null) is true.
			ICommand command = DefaultCommand();
            
			if(e.Key == Key.Return && command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
