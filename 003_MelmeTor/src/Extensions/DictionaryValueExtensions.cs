using System;
using System.Collections.Generic;
using System.Globalization;

namespace MelmeTor.Extensions
{
    /// <summary>
    /// Typed reads from untyped dictionaries such as the licence service's responses.
    /// </summary>
    public static class DictionaryValueExtensions
    {
        /// <summary>
        /// The value under key as T, converted with the invariant culture when it is stored as
        /// another type; default(T) when the key is missing, the value null or not convertible.
        /// </summary>
        public static T GetT<T>(this IDictionary<string, object> dictionary, string key)
        {
            object value;
            if (dictionary == null || !dictionary.TryGetValue(key, out value) || value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// The enum member named by the value under key; default(T) when missing or naming none.
        /// </summary>
        public static T GetParseEnum<T>(this IDictionary<string, object> dictionary, string key) where T : struct
        {
            object value;
            if (dictionary == null || !dictionary.TryGetValue(key, out value) || value == null)
            {
                return default(T);
            }
            return value is T ? (T)value : value.ToString().ToEnum(default(T));
        }
    }
}
