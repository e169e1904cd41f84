/*
 * Implements a back command over a shared list of previously active views. The command is enabled
 * while the list holds two or more entries. Executing it pops twice and makes the second popped
 * item the active view. Enablement is re-checked whenever the list changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.WindowManagement.Models
{
    public class CommandViewHistoryBack : CommandCustomBase
    {
        DocObj<object> active;
        ObservableCollection<object> history;

        public CommandViewHistoryBack(Container container, DocObj<object> active, ObservableCollection<object> history)
            : base(container)
        {            
            this.Active = active;
            this.History = history;

            // Re-query enablement on every add, removal or clear, so bound UI follows the
            // two-entry rule.
            History.CollectionChanged += (a, b) =>
                NotifyCanExecuteChanged();
        }

        protected override bool CanExecuteCore(object value)
        {
            return History.Count >= 2;
        }

        protected override void ExecuteCore(object value)
        {
            // Repeats the enablement check for callers that skip CanExecute: with fewer than two
            // entries it throws InvalidOperationException before any pop.
            ThrowUtils.ThrowIfFalse<InvalidOperationException>(CanExecuteCore(null), EvvotixStrings.MESSAGE_WP_HBACK_CANNOT_EXEC);

            History.Pop();
            Active.Value = History.Pop();
        }

        public DocObj<object> Active
        {
            get { return active; }
            set { active = value; }
        }

        public ObservableCollection<object> History
        {
            get { return history; }
            set { history = value; }
        }
    }
}
