using System.Windows.Controls;
using System.Windows.Data;
using MelmeTor.UI;

namespace CalvaTia.Common.UI.Notifier
{
    /// <summary>
    /// The view of a CalloutModel: its content, with its tool tip, at the anchor position.
    /// </summary>
    public class CalloutWindow : WindowBase
    {
        public CalloutWindow()
        {
            NotifierViewParts.Float(this, "AnchorPosition");
            var content = new ContentControl();
            content.SetBinding(ContentControl.ContentProperty, new Binding("Content"));
            content.SetBinding(ToolTipProperty, new Binding("ToolTip"));
            Content = content;
        }
    }
}
