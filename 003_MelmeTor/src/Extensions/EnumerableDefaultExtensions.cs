using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;

namespace MelmeTor.Extensions
{
    public static class EnumerableDefaultExtensions
    {
        /// <summary>
        /// The first item, or defaultValue when there is none.
        /// </summary>
        public static T FirstOrDefault<T>(this IEnumerable<T> items, T defaultValue)
        {
            foreach (var item in items)
                return item;
            return defaultValue;
        }

        /// <summary>
        /// The second item, or defaultValue when there are fewer than two.
        /// </summary>
        public static T SecondOrDefault<T>(this IEnumerable<T> items, T defaultValue)
        {
            return items.Skip(1).FirstOrDefault(defaultValue);
        }

        /// <summary>
        /// Pairs the items of both sequences in order, as far as the shorter one reaches.
        /// </summary>
        public static IEnumerable<TResult> PairToShorter<TFirst, TSecond, TResult>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> pair)
        {
            return first.Zip(second, pair);
        }

        /// <summary>
        /// True when the value equals one of the given values.
        /// </summary>
        public static bool IsAnyOf<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        /// <summary>
        /// The value as T; a data node that is not a T gives its data as T. A value of another
        /// type throws InvalidCastException.
        /// </summary>
        public static T GetCast<T>(this object value)
        {
            var data = value as TreeNodeData;
            if (!(value is T) && data != null)
                return (T)data.Data;
            return (T)value;
        }
    }
}
