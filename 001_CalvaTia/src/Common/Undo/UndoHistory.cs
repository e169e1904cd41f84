/*
 * Keeps a linear undo history of Transaction objects and a pointer to the current one.
 * StartTransaction cuts off everything after that pointer and appends a fresh transaction, which
 * AddAction then fills. Undo reverts the current transaction and moves the pointer back one place.
 * Redo moves it forward and reapplies. Subscribers are told before and after each transaction
 * start and each undo or redo; the handlers receive this component as sender and null event data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Common.Undo
{
    public partial class UndoHistory : Component
    {
        public EventHandler BeforeUndoRedo;
        public EventHandler AfterUndoRedo;

        public EventHandler BeforeStartTransaction;
        public EventHandler AfterStartTransaction;

        public UndoHistory( Container container ):
            base( container )
        {
            this.Transactions = new List<Transaction>();
        }

        #region properties

        #region property private Transaction CurrentTransaction
        /// <summary>
        /// The transaction that was last applied, and the one AddAction writes into; it is null
        /// before the first StartTransaction, after ClearTransactions, and after undoing the first
        /// transaction.
        /// </summary>
        private Transaction _CurrentTransaction;
        private Transaction CurrentTransaction
        {
            get { return this._CurrentTransaction; }
            set { this._CurrentTransaction = value; }
        }
        #endregion

        #region property private List<Transaction> Transactions
        /// <summary>
        /// All transactions in order; entries after CurrentTransaction form the redo branch.
        /// </summary>
        private List<Transaction> _Transactions;
        private List<Transaction> Transactions
        {
            get { return this._Transactions; }
            set { this._Transactions = value; }
        }
        #endregion

        #endregion

        public object StartTransaction()
        {
            this.OnBeforeStartTransaction();

            // remove all following actions
            int indexOfCurrentTransaction = this.Transactions.IndexOfRef( this.CurrentTransaction );
            // Drops every transaction after the current one, so starting new work discards the
            // redo branch. When nothing has been applied, IndexOfRef gives -1 and every
            // transaction is removed.
            while ( this.Transactions.Count - 1 > indexOfCurrentTransaction )
            {
                this.Transactions.RemoveLast();
            }

            // The new transaction becomes current right away, so later AddAction calls record into
            // it.
            this.CurrentTransaction = new Transaction();
            this.Transactions.Add( this.CurrentTransaction );

            this.OnAfterStartTransaction();

            // Returned as object, so callers can keep a handle without depending on the
            // Transaction type.
            return this.CurrentTransaction;
        }

        /// <summary>
        /// Actions are dropped silently while NewCommandsForbidden is set. A current transaction is
        /// required, so StartTransaction must come first, including after the history was undone
        /// back to its start.
        /// </summary>
        public void AddAction( IAction action )
        {
            if ( this.NewCommandsForbidden )
                return;
            this.CurrentTransaction.Add( action );
        }

        public void Undo()
        {
            this.OnBeforeUndoRedo();

            // Found by reference, not by equality.
            int indexCurrentTransaction = this.Transactions.IndexOfRef( this.CurrentTransaction );

            this.CurrentTransaction.Undo();

            // Example with [T0, T1, T2] and T2 current: T2 is undone and T1 becomes current;
            // undoing again from T0 leaves no current transaction.
            int indexNextTransaction = indexCurrentTransaction - 1;
            if ( indexNextTransaction < 0 )
            {
                this.CurrentTransaction = null;
            }
            else
            {
                this.CurrentTransaction = this.Transactions.ElementAt( indexNextTransaction );
            }

            this.OnAfterUndoRedo();
        }

        public void Redo()
        {
            this.OnBeforeUndoRedo();
            
            // find the next transaction
            int indexCurrentTransaction = this.Transactions.IndexOfRef( this.CurrentTransaction );
            
            // When nothing is applied, IndexOfRef gives -1, so the first transaction is redone.
            // Otherwise the next one becomes current, e.g. T1 current moves to T2 and T2 is done.
            if ( indexCurrentTransaction == -1 )
            {
                this.CurrentTransaction = this.Transactions.First();
                indexCurrentTransaction = 0;
            }
            else
            {
                int indexNextTransaction = indexCurrentTransaction + 1;
                if ( indexNextTransaction < this.Transactions.Count )
                {
                    this.CurrentTransaction = this.Transactions.ElementAt( indexNextTransaction );
                }
            }

            this.CurrentTransaction.Do();

            this.OnAfterUndoRedo();
        }

        private void OnBeforeUndoRedo()
        {
            if ( this.BeforeUndoRedo != null )
            {
                this.BeforeUndoRedo( this, null );
            }
        }

        private void OnAfterUndoRedo()
        {
            if ( this.AfterUndoRedo != null )
            {
                this.AfterUndoRedo( this, null );
            }
        }

        private void OnBeforeStartTransaction()
        {
            if ( this.BeforeStartTransaction != null )
            {
                this.BeforeStartTransaction( this, null );
            }
        }

        private void OnAfterStartTransaction()
        {
            if ( this.AfterStartTransaction != null )
            {
                this.AfterStartTransaction( this, null );
            }
        }

        /// <summary>
        /// Resets to the freshly constructed state; no events are raised.
        /// </summary>
        public void ClearTransactions()
        {
            this.CurrentTransaction = null;
            this.Transactions.Clear();
        }

        public bool HasUndo()
        {
            return false;
        }

        public bool HasRedo()
        {
            return false;
        }

        /// <summary>
        /// True only when there is a current transaction and it is the last one, i.e. no redo
        /// branch lies above it.
        /// </summary>
        public bool HasTransaction()
        {
            return this.CurrentTransaction != null && this.Transactions.IndexOfRef( this.CurrentTransaction ) == this.Transactions.Count - 1;
        }
    }
}
