/*
 * Keeps an ordered record of the views that became active in one pane and owns the back command
 * that walks it. The Active flag and the History collection are the same instances handed to
 * CommandViewHistoryBack. As a result, the command's pops and this class's appends act on one
 * list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.WindowManagement.Models
{
    public class ViewHistory : ModelBase
    {
        CommandBase commandBack;
        DocObj<object> active;
        DocObj<bool> isPaneVisible;
        ObservableCollection<object> history;

        public ViewHistory(Container container, DocObj<object> active, DocObj<bool> isPaneVisible)
            : base(container)
        {
            this.Active = active;
            Active.PropertyChanged += OnActiveViewChanged;

            IsPaneVisible = isPaneVisible;

            History = new ObservableCollection<object>();

            // Created through the container's factory, passing the shared Active and History, so
            // the command never works on a copy made here.
            CommandBack = container.Factory.Create<CommandViewHistoryBack>(container, Active, History);
        }

        /// <summary>
        /// Each non-null active view is appended even if it is already present, and a null active
        /// view empties the list. When the back command assigns Active.Value and that raises
        /// PropertyChanged, the assigned view is appended again here.
        /// </summary>
        public void OnActiveViewChanged(object sender, PropertyChangedEventArgs e)
        {
            var view = Active.Value;

            if (view.IsNotNull())
            {
                History.Add(view);
            }
            else
            {
                History.Clear();
            }
        }

        public CommandBase CommandBack
        {
            get { return commandBack; }
            set { commandBack = value; }
        }

        public DocObj<object> Active
        {
            get { return active; }
            set { active = value; }
        }

        public DocObj<bool> IsPaneVisible
        {
            get { return isPaneVisible; }
            set { isPaneVisible = value; }
        }

        public ObservableCollection<object> History
        {
            get { return history; }
            set { history = value; }
        }
    }
}
