/*
 * Gives one lock per string id. Create takes the shared Sync only long enough to find or add the
 * id's Entry and increase its reference count. It then waits on the entry's own monitor outside
 * Sync, so a caller blocked on one id does not hold up other ids. On disposal the returned locker
 * leaves the entry's monitor and calls Free, which removes the entry once its count reaches zero.
 */
using System;
using System.Collections.Generic;

namespace MelmeTor.Threading
{
    public class MultiLock
    {
        /// <summary>
        /// Maps each id to its entry. The map is only changed while Sync is held.
        /// </summary>
        private Dictionary<string, Entry> mEntries;
        private object mSync;

        public MultiLock()
        {
            Sync = new object();
            Entries = new Dictionary<string, Entry>();
        }

        public virtual IDisposable Create(string id)
        {
            Entry entry = null;
            lock (Sync)
            {
                if (!Entries.ContainsKey(id))
                {
                    Entries[id] = new Entry(id);
                }
                entry = Entries[id];
                // The count covers the holder and every caller waiting on the id. An entry is
                // therefore never removed while someone waits, and every caller with the same id
                // locks the same object.
                entry.ReferenceCounter++;
            }

            // Two callers with id "a" push the count to 2, and the second one blocks here. When
            // the first disposes, the count drops to 1 and the entry stays. When the second
            // disposes, the count drops to 0 and "a" is removed.
            return new MultiLockNamedSyncLocker(entry, this);
        }

        public virtual void Free(Entry entry)
        {
            lock (Sync)
            {
                entry.ReferenceCounter--;
                if (entry.ReferenceCounter == 0)
                {
                    Entries.Remove(entry.ID);
                }
            }
        }

        public Dictionary<string, Entry> Entries
        {
            get { return mEntries; }
            private set { mEntries = value; }
        }

        public object Sync
        {
            get { return mSync; }
            private set { mSync = value; }
        }

        private sealed class MultiLockNamedSyncLocker : Locker
        {
            private MultiLock.Entry mEntry;
            private MultiLock mMultiLock;

            public MultiLockNamedSyncLocker(MultiLock.Entry entry, MultiLock multiLock)
                : base(entry.Sync)
            {
                LockEntry = entry;
                Owner = multiLock;
            }

            public override void Dispose()
            {
                // The entry's monitor is released before Free removes the entry.
                base.Dispose();
                Owner.Free(LockEntry);
            }

            private MultiLock.Entry LockEntry
            {
                get { return mEntry; }
                set { mEntry = value; }
            }

            private MultiLock Owner
            {
                get { return mMultiLock; }
                set { mMultiLock = value; }
            }
        }

        /// <summary>
        /// The record for one id: its own monitor object and the number of lockers that still refer
        /// to it.
        /// </summary>
        public class Entry
        {
            private string mID;
            private int mReferenceCounter;
            private object mSync;

            public Entry(string id)
            {
                ID = id;
                ReferenceCounter = 0;
                Sync = new object();
            }

            public string ID
            {
                get { return mID; }
                set { mID = value; }
            }

            public int ReferenceCounter
            {
                get { return mReferenceCounter; }
                set { mReferenceCounter = value; }
            }

            public object Sync
            {
                get { return mSync; }
                set { mSync = value; }
            }
        }
    }
}
