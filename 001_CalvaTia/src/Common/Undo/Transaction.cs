using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Undo
{
    /// <summary>
    /// Groups actions so they are done and undone as one step in the history.
    /// </summary>
    public class Transaction : IAction
    {
        #region overrides

        #region public methods

        /// <summary>
        /// Add a new IAction to the Transaction
        /// </summary>
        /// <param name="action">Action</param>
        public void Add( IAction action )
        {
            this.Actions.Add( action );
        }

        /// <summary>
        /// Check whether the action is contained in the transaction
        /// </summary>
        /// <param name="action">Action</param>
        /// <returns>True if contained in Transaction - false otherwise</returns>
        public bool Contains( IAction action )
        {
            return this.Actions.ContainsRef( action );
        }

        #endregion

        #region IAction Members

        /// <summary>
        /// Do all actions from the transaction
        /// </summary>
        public void Do()
        {
            // Actions run in the order they were added.
            foreach ( IAction action in this.Actions )
            {
                action.Do();
            }
        }

        /// <summary>
        /// Undo all actions from the transaction in reverse-order
        /// </summary>
        public void Undo()
        {
            // Reverse order, so each action is undone against the state its successor left behind.
            foreach ( IAction action in Enumerable.Reverse( this.Actions ) )
            {
                action.Undo();
            }
        }

        #endregion

        #endregion

        #region operations

        /// <summary>
        /// An empty transaction still holds a place in the history.
        /// </summary>
        public bool HasActions()
        {
            return this.Actions.Count > 0;
        }

        #endregion

        #region properties

        /// <summary>
        /// List of all IAction within the Transaction
        /// </summary>
        #region property private List<IAction> Actions
        private List<IAction> _Actions;
        private List<IAction> Actions
        {
          get { return this._Actions; }
          set { this._Actions = value; }
        }
        #endregion

        #endregion

        #region construction

        public Transaction()
        {
            // Starts with an empty list, so Do and Undo on a new transaction do nothing.
            this.Actions = new List<IAction>();
        }

        #endregion
    }
}
