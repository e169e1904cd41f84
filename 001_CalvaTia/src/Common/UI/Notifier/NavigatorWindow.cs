using MelmeTor.UI;

namespace CalvaTia.Common.UI.Notifier
{
    /// <summary>
    /// The view of a NavigatorWindowModel: steps back, forth and on through the findings, at the
    /// model's anchor.
    /// </summary>
    public class NavigatorWindow : WindowBase
    {
        public NavigatorWindow()
        {
            NotifierViewParts.Float(this, "AnchorPosition");
            Content = NotifierViewParts.Row(
                NotifierViewParts.CommandButton("Navigator.CommandPrevious"),
                NotifierViewParts.CommandButton("Navigator.CommandNext"),
                NotifierViewParts.CommandButton("Navigator.CommandContinue"),
                NotifierViewParts.CommandButton("Navigator.CommandClose"));
        }
    }
}
