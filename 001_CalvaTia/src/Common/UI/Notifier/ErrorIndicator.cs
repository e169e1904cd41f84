using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using MelmeTor.UI;

namespace CalvaTia.Common.UI.Notifier
{
    /// <summary>
    /// The view of an IndicatorWindowModel: a transparent window at the model's WindowPosition
    /// that holds its indicator items.
    /// </summary>
    public class ErrorIndicator : WindowBase
    {
        public ErrorIndicator()
        {
            NotifierViewParts.Float(this, "WindowPosition");
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            var items = new ItemsControl();
            items.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Items"));
            Content = items;
        }
    }
}
