using System;
using System.Collections.Generic;

namespace MelmeTor.Extensions
{
    public static class DictionarySafeExtensions
    {
        /// <summary>
        /// Like ToDictionary, but a key that comes again does not throw: the first item with that
        /// key is kept, later ones are skipped.
        /// </summary>
        public static Dictionary<TKey, TValue> ToDictionarySafe<T, TKey, TValue>(this IEnumerable<T> items, Func<T, TKey> keySelector, Func<T, TValue> valueSelector)
        {
            var ret = new Dictionary<TKey, TValue>();
            foreach (var item in items)
            {
                var key = keySelector(item);
                if (!ret.ContainsKey(key))
                {
                    ret.Add(key, valueSelector(item));
                }
            }
            return ret;
        }
    }
}
