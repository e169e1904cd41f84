using System.Collections.Generic;

namespace MelmeTor.Application.Localization
{
    /// <summary>
    /// Extension methods that serialize an enum value to an id as well as
    /// converting an enum value to an localized text or a string.
    /// </summary>
    public static class LocalizedTextExtensions
    {
        /// <summary>
        /// The id is the enum's type name, an underscore and the value's name, for example a value
        /// Close of LocalizedTextKey gives "LocalizedTextKey_Close".
        /// </summary>
        public static string                                ToTextId<T>(this T value)               { return typeof(T).Name + "_" + value; }
        public static string                                ToLocalizedString<T>(this T value)      { return value.ToLocalizedText().ToString(); }
        public static LocalizedText                         ToLocalizedText<T>(this T value)        { return new LocalizedText(value.ToTextId()); }
        /// <summary>
        /// The localized string becomes the key, so two values with the same translation give equal
        /// keys.
        /// </summary>
        public static KeyValuePair<string, T>               ToLocalizedKeyValue<T>(this T value)    { return new KeyValuePair<string, T>(value.ToLocalizedString(), value); }
    }
}
