using System.ComponentModel;

namespace MelmeTor.Model
{
    /// <summary>
    /// Base of the observable model objects: raises PropertyChanged on the calling thread, with
    /// ValueChangedEventArgs when the old and new values are known.
    /// </summary>
    public class ModelBase : Base, INotifyPropertyChanged
    {
        public ModelBase() { }
        public ModelBase(Container container) : base(container) { }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Subscribes to PropertyChanged and calls the handler once at subscription (with an
        /// empty property name), so it starts from the current state.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChangedInit
        {
            add { PropertyChanged += value; value(this, new PropertyChangedEventArgs(string.Empty)); }
            remove { PropertyChanged -= value; }
        }

        protected virtual void InternalNotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void InternalNotifyPropertyChanged(string propertyName, object valueOld, object valueNew)
        {
            RaisePropertyChanged(new ValueChangedEventArgs(propertyName, valueOld, valueNew));
        }

        /// <summary>
        /// Tells listeners that every property may have changed (an empty property name).
        /// </summary>
        public virtual void NotifySelfChanged()
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));
        }

        void RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            // Copied first, so a handler removed on another thread meanwhile cannot leave a null.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, args);
        }
    }
}
