using System;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Undo
{
    /// <summary>
    /// An undoable change given as two callbacks: one that applies it and one that reverts it.
    /// </summary>
    public class CallbackAction : IAction
    {
        private readonly Action doAction;
        private readonly Action undoAction;

        public CallbackAction( Action doAction, Action undoAction )
        {
            this.doAction = doAction;
            this.undoAction = undoAction;
        }

        public void Do()
        {
            this.doAction();
        }

        public void Undo()
        {
            this.undoAction();
        }
    }
}
