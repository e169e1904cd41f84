/*
 * Integer implementation of IBackingStore whose writes and additions go through Interlocked, so
 * concurrent Add calls do not lose updates.
 */
using System.Threading;

namespace MelmeTor.Model
{
    public class BackingStoreAtomic : IBackingStore<int>
    {
        public BackingStoreAtomic() { }
        public BackingStoreAtomic(int value)
        {
            _data = value;
        }

        private volatile int _data = 0;

        public int Value
        {
            get { return _data; }
            set { Interlocked.Exchange(ref _data, value); }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the new total, so 5 plus 3 returns 8.
        /// </summary>
        public int Add(int value)
        {
            return Interlocked.Add(ref _data, value);
        }


    }
}
