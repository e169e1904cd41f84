/*
 * Builds the dialog entirely in code: a fixed-size tool window sized to its content, holding the
 * message text, the model's content and a right-aligned row of buttons. Everything is bound to the
 * DataContext. The title, width and message are read through .Value paths, and closing goes
 * through the bound CommandClose.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalvaTia.Common.UI.Notifier;
using MelmeTor.UI;

namespace CalvaTia.Common.UI
{
    /// <summary>
    /// The view of a MessageBoxModel: its title, message and content, and a button for each of its
    /// commands.
    /// </summary>
    public class MessageBox : WindowBase
    {
        public MessageBox()
        {
            WindowStyle = WindowStyle.ToolWindow;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            // These paths resolve against the DataContext, so they show values only once a model
            // is set.
            SetBinding(TitleProperty, new Binding("Title.Value"));
            SetBinding(MaxWidthProperty, new Binding("MaxWidth.Value"));
            SetBinding(CommandCloseProperty, new Binding("CommandClose"));

            var content = new ContentControl();
            content.SetBinding(ContentControl.ContentProperty, new Binding("Content"));

            var button = new FrameworkElementFactory(typeof(Button));
            // The empty Binding binds to the item itself, so each entry of Commands is used
            // directly as the button's command and has to be an ICommand.
            button.SetBinding(System.Windows.Controls.Primitives.ButtonBase.CommandProperty, new Binding());
            // The button text is the item's Title, bound without .Value, unlike the window title.
            button.SetBinding(ContentControl.ContentProperty, new Binding("Title"));
            button.SetValue(MarginProperty, new Thickness(4, 0, 0, 0));
            button.SetValue(PaddingProperty, new Thickness(8, 2, 8, 2));
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            // One button per command is built from the template, and the buttons are laid out left
            // to right in a horizontal StackPanel.
            var commands = new ItemsControl
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                ItemTemplate = new DataTemplate { VisualTree = button },
                ItemsPanel = new ItemsPanelTemplate(panel)
            };
            commands.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Commands"));

            // The column shows the message text first, then the content, then the buttons.
            Content = NotifierViewParts.Column(NotifierViewParts.Text("Message.Value"), content, commands);
        }
    }
}
