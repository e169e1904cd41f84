/*
 * Preference-backed store that keeps values as strings. The setter writes value.ToString(), and
 * when the key exists the getter passes the stored string through the supplied parse function.
 * When the key is absent, the getter returns DefaultValue.
 */
using System;

namespace MelmeTor.Model
{
    public class BackingStoreParsePreferences<T> : BackingStorePreferences<T>
    {
        public BackingStoreParsePreferences(Container container, string key, T defaultValue, Func<string, T> parseFunc)
            : base(container, key, defaultValue)
        {
            PrivateSetParseFunc(parseFunc);
        }

        private Func<string, T> _parseFunc;
        public Func<string, T> ParseFunc { get { return _parseFunc; } }
        private void PrivateSetParseFunc(Func<string, T> value) { _parseFunc = value; }

        public override T Value
        {
            get
            {
                if (Preferences.HasKey(Key))
                    return ParseFunc(Preferences.Get<string>(Key, string.Empty));

                return DefaultValue;
            }
            set
            {
                // A null value deletes the key, so the next read returns DefaultValue. Otherwise
                // the parse function must accept whatever ToString produced.
                if (Utils.IsNotNull(value))
                {
                    Preferences.Set<string>(Key, value.ToString());
                    return;
                }
                Preferences.DeleteKey(Key);
            }
        }
    }
}
