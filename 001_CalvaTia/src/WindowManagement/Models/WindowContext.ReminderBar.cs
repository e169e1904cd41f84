using CalvaTia.Common.UI.Notifier;

namespace CalvaTia.WindowManagement.Models
{
    public partial class WindowContext
    {
        private ReminderBar _reminderBar;

        /// <summary>
        /// The check reminders of this window, made on first use.
        /// </summary>
        public ReminderBar ReminderBar
        {
            get { return _reminderBar ?? (_reminderBar = new ReminderBar(this)); }
        }
    }
}
