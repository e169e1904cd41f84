/*
 * Stores an enum preference by member name: the setter writes Enum.GetName, and the getter reads
 * with GetEnum when the key exists or else returns DefaultValue. The getter checks only HasKey, so
 * the create flag given to the constructor does not affect reads here.
 */
using System;

namespace MelmeTor.Model
{
    public class BackingStorePreferencesEnum<T> : BackingStorePreferences<T>
    {
        public BackingStorePreferencesEnum(Container container, string key, T defaultValue) 
            : base(container, key, defaultValue) { }
        public BackingStorePreferencesEnum(Container container, string key, T defaultValue, bool createIfExisting)
            : base(container, key, defaultValue, createIfExisting) { }

        public override T Value
        {
            get
            {
                if (Preferences.HasKey(Key))
                {
                    return Preferences.GetEnum<T>(Key, DefaultValue);
                }
                return DefaultValue;
            }
            set
            {
                Preferences.Set<string>(Key, Enum.GetName(typeof(T), value));
            }
        }
    }
}
