/*
 * Records every sender and argument passed to Handler, so a test can subscribe it to an event and
 * afterwards check how often, by whom and with what it was raised. Senders and Args each gain one
 * entry per call, so the same index in both refers to the same call.
 */
using System;
using System.Collections.Generic;

namespace MelmeTor.Testing
{
    // Checking that events that are fired are actually handled.
    public class SinkEventHandler<T> where T : EventArgs
    {
        #region Fields

        private List<Object> senders;
        private List<T> args;

        #endregion

        #region Constructor

        public SinkEventHandler()
        {
            this.Senders = new List<Object>();
            this.Args = new List<T>();
        }

        #endregion

        #region Public Methods

        public void Handler()
        {
            // The parameterless overload records a null sender and null args, so it also counts
            // toward Counter.
            this.Handler(null, null);
        }

        public void Handler(Object sender, T args)
        {
            this.Senders.Add(sender);
            this.Args.Add(args);
        }

        #endregion

        #region Public Properties

        public int Counter { get { return this.Senders.Count; } }

        public bool Called { get { return this.Counter != 0; } }

        public List<Object> Senders
        {
            get { return senders; }
            set { senders = value; }
        }

        public List<T> Args
        {
            get { return args; }
            set { args = value; }
        }

        #endregion
    }
}
