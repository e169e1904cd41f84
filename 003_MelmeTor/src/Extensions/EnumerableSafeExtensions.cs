using System;
using System.Collections.Generic;

namespace MelmeTor.Extensions
{
    public static class EnumerableSafeExtensions
    {
        /// <summary>
        /// Like Select, but an item whose selector throws is left out instead of failing the
        /// sequence.
        /// </summary>
        public static IEnumerable<TResult> SelectSafe<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            foreach (var item in items)
            {
                TResult result;
                try
                {
                    result = selector(item);
                }
                catch (Exception)
                {
                    continue;
                }
                yield return result;
            }
        }
    }
}
