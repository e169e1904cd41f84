/*
 * Exposes an enum preference as the member's position in Enum.GetValues while storing the member's
 * name. For example, with an enum of Low, Mid and High, setting 2 writes "High", and a stored
 * "Mid" reads as 1.
 */
using System;

namespace MelmeTor.Model
{
    public class BackingStorePreferencesIntAsEnum<T> : BackingStorePreferences<int>
    {
        public BackingStorePreferencesIntAsEnum(Container container, string key, T defaultValue) : base(container, key, GetIndex(defaultValue)) { }

        public override int Value
        {
            get { return GetIndex(Preferences.GetEnum<T>(Key, GetEnum(DefaultValue))); }
            set { Preferences.Set<string>(Key, Enum.GetName(typeof(T), GetEnum(value))); }
        }

        private static int GetIndex(T value)
        {
            // A value not found among the enum's values gives -1.
            return Array.IndexOf(Enum.GetValues(typeof(T)), value);
        }
        private static T GetEnum(int index)
        {
            // An index outside the enum's range throws IndexOutOfRangeException.
            return (T)Enum.GetValues(typeof(T)).GetValue(index);
        }
    }
}
