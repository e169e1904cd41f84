/*
 * Mirrors this control's keyboard focus into its data context: on a focus change, the handler
 * passes the update through MelmeTor.Execute.Call, and the callback copies IsKeyboardFocusWithin
 * into the WindowPane's IsPaneFocused value, so the DataContext must be a WindowPane.
 */
using System.Windows;
using System.Windows.Controls;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.WindowManagement.UI
{
    public partial class WpfPane : UserControl
    {
        //-----------------------------------------------------------------------------
        //-----------------------------------------------------------------------------
        public WpfPane()
        {
            // Loads the control's XAML markup.
            InitializeComponent();
        }

        //-----------------------------------------------------------------------------

        void OnFocusedPaneChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The callback reads IsKeyboardFocusWithin when it runs rather than using the event
            // arguments.
            MelmeTor.Execute.Call(OnFocusedPaneChanged2, MelmeTor.Execute.Mode.Synchronous);
        }

        //-----------------------------------------------------------------------------

        void OnFocusedPaneChanged2() {
            (DataContext as WindowPane).IsPaneFocused.Value = IsKeyboardFocusWithin;
        }
    }
}
