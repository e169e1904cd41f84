using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    public static class SelectMaxExtensions
    {
        /// <summary>
        /// The items whose key is the greatest, in their original order; several items on a tie,
        /// none for an empty sequence. With a filter, only items whose key passes it take part.
        /// </summary>
        public static IEnumerable<T> SelectMax<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key, Func<TKey, bool> filter = null)
        {
            var keyed = items.Select(item => new { Item = item, Key = key(item) })
                .Where(entry => filter == null || filter(entry.Key))
                .ToArray();
            if (keyed.Length == 0)
                return Enumerable.Empty<T>();
            var comparer = Comparer<TKey>.Default;
            var max = keyed.Select(entry => entry.Key).Aggregate((a, b) => comparer.Compare(a, b) >= 0 ? a : b);
            return keyed.Where(entry => comparer.Compare(entry.Key, max) == 0).Select(entry => entry.Item).ToArray();
        }
    }
}
