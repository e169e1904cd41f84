/*
 * Stores a value of any type in a plain field, with no locking or change notification, and always
 * reports itself as writable.
 */
namespace MelmeTor.Model
{
    public class BackingStoreMemory<T> : IBackingStore<T>
    {
        public BackingStoreMemory() { }

        private T _data;

        public T Value
        {
            get { return _data; }
            set { _data = value; }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }
    }
}
