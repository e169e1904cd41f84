/*
 * Lazily loaded store. The first read of Value runs RequestFunc with Parent once and then returns
 * whatever the field holds at that moment. A value that arrives later through the setter is seen
 * only on later reads.
 */
using System;
using MelmeTor.Logging;

namespace MelmeTor.Model
{
    public class BackingStoreProvider<T> : IBackingStore<T>
    {
        public BackingStoreProvider() { }

        private bool _requested;
        private Action<DocObj<T>> _requestFunc;
        private DocObj<T> _parent;
        private T _value;

        public T Value
        {
            get
            {
                if (!IsRequested)
                {
                    // The flag is set before the call, so neither a failing request nor a request
                    // that reads Value again triggers another one. Resetting IsRequested to false
                    // allows a new request.
                    IsRequested = true;

                    // Any exception, including one from a null RequestFunc, is logged, and the
                    // current field value is returned.
                    try { RequestFunc(Parent); }
                    catch (Exception e) { Logger.LogException(e); }
                }
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsRequested
        {
            get { return _requested; }
            set { _requested = value; }
        }
        public Action<DocObj<T>> RequestFunc
        {
            get { return _requestFunc; }
            set { _requestFunc = value; }
        }
        public DocObj<T> Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
    }
}
