using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MelmeTor.UI;

namespace CalvaTia.Common.UI.Notifier
{
    /// <summary>
    /// The parts the notifier windows are built of.
    /// </summary>
    internal static class NotifierViewParts
    {
        /// <summary>
        /// A small window without frame or taskbar entry that sizes to its content and closes
        /// through the model's CommandClose.
        /// </summary>
        public static void Float(WindowBase window, string positionPath)
        {
            window.WindowStyle = WindowStyle.None;
            window.ResizeMode = ResizeMode.NoResize;
            window.SizeToContent = SizeToContent.WidthAndHeight;
            window.ShowInTaskbar = false;
            window.Topmost = true;
            if (positionPath != null)
                window.SetBinding(WindowBase.WindowPositionProperty, new Binding(positionPath));
            window.SetBinding(WindowBase.CommandCloseProperty, new Binding("CommandClose"));
        }

        /// <summary>
        /// A button that runs the command at commandPath and shows its title.
        /// </summary>
        public static Button CommandButton(string commandPath)
        {
            var button = new Button { Margin = new Thickness(4, 0, 0, 0), Padding = new Thickness(8, 2, 8, 2) };
            button.SetBinding(ButtonBase.CommandProperty, new Binding(commandPath));
            button.SetBinding(ContentControl.ContentProperty, new Binding(commandPath + ".Title"));
            return button;
        }

        public static TextBlock Text(string path)
        {
            var text = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
            text.SetBinding(TextBlock.TextProperty, new Binding(path));
            return text;
        }

        public static StackPanel Row(params UIElement[] children)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (var child in children)
                row.Children.Add(child);
            return row;
        }

        public static StackPanel Column(params UIElement[] children)
        {
            var column = new StackPanel { Margin = new Thickness(8) };
            foreach (var child in children)
                column.Children.Add(child);
            return column;
        }
    }
}
