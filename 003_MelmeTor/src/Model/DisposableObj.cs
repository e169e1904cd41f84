using System;

namespace MelmeTor.Model {
    // a normal using-statement is not very flexible. The creation of an object inside the 
    // using statement is only possible by to construction methods. With this class this is 
    // possible and dynamics .. like loops are possible

    public class DisposableObj<T> : IDisposable {
        #region Constructors

        /// <summary>
        /// The action runs on each Dispose call, so disposing twice runs it twice.
        /// </summary>
        public DisposableObj(T value, Action disposeAction) {
            DisposeAction = disposeAction;
            Value = value;
        }

        #endregion

        #region Properties

        public Action DisposeAction { get; private set; }

        #endregion

        #region Access

        public T Value { get; private set; }

        #endregion

        #region IDisposable Members

        public void Dispose() {
            if (Utils.IsNotNull(DisposeAction)) {
                DisposeAction();
            }
        }

        #endregion
    }
}
