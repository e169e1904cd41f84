using System.Collections.Generic;
using System.Linq;
using CalvaTia.Proofing.Commands;
using MelmeTor.Model;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Common.UI.Notifier
{
    /// <summary>
    /// The check reminders a window can show: one item for each reminder command its container
    /// reaches.
    /// </summary>
    public class ReminderBar
    {
        public ReminderBar(Container container)
        {
            Container = container;
        }

        public Container Container { get; private set; }

        public IEnumerable<ReminderBarItem> BarItems()
        {
            return Container.CommandsByType<CommandShowNotifierCheckReminder>().Select(c => new ReminderBarItem(Container, c)).ToArray();
        }
    }

    public class ReminderBarItem
    {
        private readonly Container _container;
        private readonly CommandShowNotifierCheckReminder _command;

        public ReminderBarItem(Container container, CommandShowNotifierCheckReminder command)
        {
            _container = container;
            _command = command;
        }

        /// <summary>
        /// The occasion of the reminder, e.g. print or save.
        /// </summary>
        public string Name
        {
            get { return _command.Name; }
        }

        /// <summary>
        /// Whether a check reminder shows. Made visible, the item shows its reminder when its command
        /// allows it (not switched off, not suppressed); hidden, the reminder closes.
        /// </summary>
        public bool Visible
        {
            get { return _container.ComponentByType<ViewRegistry>().IsShown(typeof(NotifierCheckReminderModel)); }
            set
            {
                if (value)
                    _command.ExecuteIfCan(null);
                else
                    _container.ComponentByType<ViewRegistry>().Hide(typeof(NotifierCheckReminderModel));
            }
        }
    }
}
