using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Nodes;

namespace CalvaTia.Common.Undo
{
    public partial class UndoHistory
    {
        private bool _forbidNewCommands;
        private Transaction _forbiddenWhileCurrent;

        /// <summary>
        /// Undoes the current transaction, which holds the changes of the last executed task.
        /// With no affected tasks, or nothing left to undo, nothing happens.
        /// </summary>
        public void Undo( IEnumerable<TaskNode> tasks )
        {
            if ( tasks.Any() && this.CurrentTransaction != null )
            {
                this.Undo();
            }
        }

        /// <summary>
        /// Actions added from now on are dropped until a new transaction starts, so the changes
        /// made while undoing are not recorded as new work.
        /// </summary>
        public void ForbidNewCommands()
        {
            _forbidNewCommands = true;
            _forbiddenWhileCurrent = this.CurrentTransaction;
        }

        private bool NewCommandsForbidden
        {
            get { return _forbidNewCommands && ReferenceEquals( _forbiddenWhileCurrent, this.CurrentTransaction ); }
        }
    }
}
