/*
 * Writes an application preference under Key when configured, and on unconfigure either deletes
 * that key or writes a second value. The AppPreferences component is looked up through the
 * container given to the constructor, not the one passed to ConfigureImpl or UnconfigureImpl.
 * Equality compares the key, both values and the delete flag, and leaves the stored container out.
 */
using System;

using CalvaTia.Limitations;

using MelmeTor;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    public class SetPreference<T> : BaseConfigurator<SlideProof>, IEquatable<SetPreference<T>>
    {
        private Container _container;
        private string _key;
        private T _valueConfigure;
        private T _valueUnconfigure;
        private bool _deleteKey;

        /// <summary>
        /// The three-argument form chains to the four-argument one with default(T) as the
        /// unconfigure value and then sets _deleteKey, so unconfiguring removes the key instead;
        /// for SetPreference&lt;bool&gt;(c, "k", false), configuring stores false under k and
        /// unconfiguring deletes k.
        /// </summary>
        public SetPreference(Container container, string key, T value) : this(container, key, value, default(T))
        {
            _deleteKey = true;
        }

        public SetPreference(Container container, string key, T valueConfigure, T valueUnconfigure)
        {
            Container = container;
            Key = key;
            ValueConfigure = valueConfigure;
            ValueUnconfigure = valueUnconfigure;
        }

        protected override void ConfigureImpl(Container container, SlideProof target)
        {
            PreferenceManager.Set(Key, ValueConfigure);
        }

        protected override void UnconfigureImpl(Container container)
        {
            // Returning here keeps ValueUnconfigure, which is default(T) for the three-argument
            // form, from being written after the delete.
            if (_deleteKey)
            {
                PreferenceManager.DeleteKey(Key);
                return;
            }

            PreferenceManager.Set(Key, ValueUnconfigure);
        }

        private AppPreferences PreferenceManager
        {
            // Resolved on each access, so every Set or DeleteKey goes to whatever AppPreferences
            // the container holds at that moment.
            get { return Container.ComponentByType<AppPreferences>(); }
        }

        #region Equals & GetHashCode
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is SetPreference<T> && Equals((SetPreference<T>)obj);
        }

        public bool Equals(SetPreference<T> other)
        {
            return Utils.IsNotNull(other) &&
                   Utils.AreEqual(Key, other.Key) &&
                   Utils.AreEqual(ValueConfigure, other.ValueConfigure) &&
                   Utils.AreEqual(ValueUnconfigure, other.ValueUnconfigure) &&
                   Utils.AreEqual(_deleteKey, other._deleteKey);
        }
        #endregion

        #region Properties
        private Container Container
        {
            get { return _container; }
            set { _container = value; }
        }

        public string Key
        {
            get { return _key; }
            private set { _key = value; }
        }

        private T ValueConfigure
        {
            get { return _valueConfigure; }
            set { _valueConfigure = value; }
        }

        private T ValueUnconfigure
        {
            get { return _valueUnconfigure; }
            set { _valueUnconfigure = value; }
        }
        #endregion
    }
}
