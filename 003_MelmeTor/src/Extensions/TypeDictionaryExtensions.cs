using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    /// <summary>
    /// Lookups in dictionaries keyed by type, where a key also stands for the types derived from it.
    /// </summary>
    public static class TypeDictionaryExtensions
    {
        public static bool ContainsType<TValue>(this IDictionary<Type, TValue> dictionary, Type type)
        {
            return dictionary.Keys.Any(key => key.IsAssignableFrom(type));
        }

        /// <summary>
        /// The value of the type itself, else of the first key the type derives from; default when
        /// there is none.
        /// </summary>
        public static TValue TryGetValueByType<TValue>(this IDictionary<Type, TValue> dictionary, Type type)
        {
            TValue value;
            if (dictionary.TryGetValue(type, out value))
                return value;
            var key = dictionary.Keys.FirstOrDefault(k => k.IsAssignableFrom(type));
            return key == null ? default(TValue) : dictionary[key];
        }
    }
}
