/*
 * Wraps an integer counter in an atomic backing store. Each change runs inside the base class's
 * SetValue, whose lambda changes the store and captures what Store.Add returns, so the caller gets
 * that value back.
 */
namespace MelmeTor.Threading
{
    public class AtomicCounter : Model.DocObj<int>
    {
        public AtomicCounter(Model.Container container) : base(container, new Model.BackingStoreAtomic())
        {
        }

        public AtomicCounter(Model.Container container, int value) : base(container, new Model.BackingStoreAtomic(value))
        {
        }

        public int Inc()
        {
            int result = 0;
            // The lambda writes to the local result, which is why result is read only after
            // SetValue returns.
            SetValue(() => result = Store.Add(1));
            return result;
        }

        public int Dec()
        {
            int result = 0;
            SetValue(() => result = Store.Add(-1));
            return result;
        }

        public int Add(int value)
        {
            int result = 0;
            SetValue(() => result = Store.Add(value));
            return result;
        }

        public int Subtract(int value)
        {
            int result = 0;
            SetValue(() => result = Store.Add(-value));
            return result;
        }

        public void Zerorize()
        {
            // When the stored value already equals 0, SetValue is skipped and no change is made.
            if (!Utils.AreSame(0, BackingStore.Value))
            {
                SetValue(() => Store.Value = 0);
            }
        }

        public Model.BackingStoreAtomic Store
        {
            get { return BackingStore as Model.BackingStoreAtomic; }
        }
    }
}
