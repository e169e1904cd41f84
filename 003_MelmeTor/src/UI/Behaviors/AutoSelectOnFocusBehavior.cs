/*
 * Selects all of a TextBox's text whenever it gets focus, hooking GotFocus on attach and unhooking
 * it on detach; the base class also detaches on Unloaded and reattaches on Loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelmeTor.UI.Behaviors
{
    public class AutoSelectOnFocusBehavior : Behavior<TextBox>
    {
        public AutoSelectOnFocusBehavior()
        {
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.GotFocus += OnGotFocus;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.GotFocus -= OnGotFocus;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }
    }
}
