using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace MelmeTor.Model  {
    // a DocNotifier collects the change events of several doc items and forwards
    // each of them as a change of its own "Value".
    public class DocNotifier : ModelBase {
        #region Data
        private object _owner;
        /// <summary>
        /// Each item is held at most once, so each one is subscribed only one time.
        /// </summary>
        readonly List<INotifyPropertyChanged> _items = new List<INotifyPropertyChanged>();
        #endregion
        #region constructors
        public DocNotifier(object owner, params  INotifyPropertyChanged[] items) {
            Owner = owner;
            // Duplicates among the items are ignored.
            AddRange(items);
        }

        #endregion

        #region Properties
        public object Owner { get { return _owner;} private set { _owner = value;}}
        #endregion

        #region Accessors
        #endregion

        #region Methods

        // add a doc item...to the list
        public void Add(INotifyPropertyChanged item) {
            if(!_items.Contains(item)) {
                _items.Add(item);
                item.PropertyChanged += oncallback;
            }
         }
        // add multiple doc items to the list
        public void AddRange(IEnumerable<INotifyPropertyChanged> items) {
            foreach (var item in items) {
                Add(item);
            }
        }
        // remove a doc item from the callback list 
        public void Remove(INotifyPropertyChanged item) {
            if (_items.Contains(item)) {
                _items.Remove(item);
                // Unsubscribes so that removed items stop raising this notifier's Value.
                item.PropertyChanged -= oncallback;
            }
        }

        void oncallback(object sender, PropertyChangedEventArgs args) {
            // Every property change of an item, whatever its name, is reported as a change of
            // Value.
            InternalNotifyPropertyChanged("Value");
        }
        #endregion
    }
}
