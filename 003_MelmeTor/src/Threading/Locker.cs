/*
 * Holds a monitor lock from construction until Dispose, so a using block can guard a region.
 * Disposal should happen on the thread that built the lock.
 */
using System;
using System.Threading;

namespace MelmeTor.Threading
{
    public class Locker : IDisposable
    {
        private object mSync;

        public Locker(Object sync)
        {
            this.Sync = sync;
            Monitor.Enter(Sync);
        }

        public virtual void Dispose()
        {
            Monitor.Exit(Sync);
        }

        private object Sync
        {
            get { return mSync; }
            set { mSync = value; }
        }
    }
}
