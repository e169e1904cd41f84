/*
 * Binds one key of the container's AppPreferences component to IBackingStore. Preferences is
 * looked up from Container on every access, so Container must be set and must hold that component
 * before Value, IsReadOnly or the notification methods are used. A registered DocObj is told of
 * changes through a handler on ValueChanged.
 */
using System;

namespace MelmeTor.Model
{
    public class BackingStorePreferences<T> : IBackingStore<T>
    {
        public BackingStorePreferences(Container container, string key, T defaultValue) :
            this(container, key, defaultValue, false)
        { }
        public BackingStorePreferences(Container container, string key, T defaultValue, bool createIfNonExisting)
        {
            this.Container = container;
            PrivateSetKey(key);
            PrivateSetDefaultValue(defaultValue);
            PrivateSetCreateIfNonExisting(createIfNonExisting);
        }

        /// <summary>
        /// Only the most recent DocObj is kept, and each call subscribes the handler once more.
        /// </summary>
        public void NotifyWhenPreferencesChanges(DocObj<T> docObj)
        {
            PrivateSetDocObjToNotifyOnPreferencesChange(docObj);
            Preferences.ValueChanged += PrivateValueChangedHandler;
        }
        /// <summary>
        /// The docObj argument is not consulted: the stored object is cleared whatever is passed.
        /// </summary>
        public void RemoveNotifyWhenPreferencesChanges(DocObj<T> docObj)
        {
            PrivateSetDocObjToNotifyOnPreferencesChange(null);
            Preferences.ValueChanged -= PrivateValueChangedHandler;
        }

        private void PrivateValueChangedHandler(object o, EventArgs e)
        {
            // The changed key is identified by the sender's string form, not by the event args.
            if (o.ToString().Equals(Key))
                ObjectToNotifyOnPreferencesChange.NotifyValueChanged();
        }
        

        private Container _container;
        public Container Container { get { return _container; } set { _container = value; } }

        private string _key;
        public string Key { get { return _key; } }
        private void PrivateSetKey(string value) { _key = value; }

        private T _defaultValue;
        public T DefaultValue { get { return _defaultValue; } }
        private void PrivateSetDefaultValue(T value) { _defaultValue = value; }

        private bool _createIfNonExisting;
        public bool CreateIfNonExisting { get { return _createIfNonExisting; } }
        private void PrivateSetCreateIfNonExisting(bool value) { _createIfNonExisting = value; }

        private DocObj<T> _doc;
        public DocObj<T> ObjectToNotifyOnPreferencesChange { get { return _doc; } }
        private void PrivateSetDocObjToNotifyOnPreferencesChange(DocObj<T> value) { _doc = value; }

        public virtual T Value
        {
            get 
            {
                // When CreateIfNonExisting is set, the read goes to Preferences.Get with
                // DefaultValue as fallback even for a missing key. Otherwise a missing key returns
                // DefaultValue without calling Get.
                if (Preferences.HasKey(Key) || CreateIfNonExisting)
                    return Preferences.Get<T>(Key, DefaultValue);

                return DefaultValue;
            }
            set
            {
                Preferences.Set<T>(Key, value);
            }
        }
        public virtual bool IsReadOnly
        {
            get { return Preferences.IsReadonly(Key); }
        }

        public Application.Preferences.AppPreferences Preferences
        {
            get { return Container.ComponentByType<Application.Preferences.AppPreferences>(); }
        }
    }
}
