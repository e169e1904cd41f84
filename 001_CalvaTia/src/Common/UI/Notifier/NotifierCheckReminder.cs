using MelmeTor.UI;

namespace CalvaTia.Common.UI.Notifier
{
    /// <summary>
    /// The view of a NotifierCheckReminderModel: the reminder with its check, don't-remind and
    /// close buttons.
    /// </summary>
    public class NotifierCheckReminder : WindowBase
    {
        public NotifierCheckReminder()
        {
            NotifierViewParts.Float(this, null);
            Content = NotifierViewParts.Column(
                NotifierViewParts.Text("Message"),
                NotifierViewParts.Row(
                    NotifierViewParts.CommandButton("CommandCheck"),
                    NotifierViewParts.CommandButton("CommandDontShowAgain"),
                    NotifierViewParts.CommandButton("CommandClose")));
        }
    }
}
