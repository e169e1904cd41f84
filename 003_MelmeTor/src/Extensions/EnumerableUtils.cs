using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    /// <summary>
    /// Building sequences from single values, chains and untyped collections. The members are
    /// extension methods, and are also called in static form.
    /// </summary>
    public static class EnumerableUtils
    {
        /// <summary>
        /// Yields seed, then next(seed), and so on, until next gives null; a null seed yields
        /// nothing.
        /// </summary>
        public static IEnumerable<T> Enumerate<T>(T seed, Func<T, T> next) where T : class
        {
            for (T current = seed; current != null; current = next(current))
            {
                yield return current;
            }
        }

        public static IEnumerable<T> Empty<T>()
        {
            return Enumerable.Empty<T>();
        }

        public static bool None<T>(this IEnumerable<T> items)
        {
            return !items.Any();
        }

        public static bool None<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return !items.Any(predicate);
        }

        public static int Count(this IEnumerable items)
        {
            int count = 0;
            foreach (object item in items)
            {
                count++;
            }
            return count;
        }

        public static T[] ToScalarArray<T>(this T item)
        {
            // Null is no item: a null hotkey gives no hotkeys.
            return item == null ? new T[0] : new[] { item };
        }

        public static IEnumerable<T> ToScalarEnumerable<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// The same items, typed as a plain sequence (a list or an array is not exposed as
        /// such).
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(this IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Casts each item of an untyped collection (a COM collection, IList, ICollection) to T;
        /// an item of another type throws InvalidCastException.
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(this IEnumerable items)
        {
            return items.ToEnumerable<T>(false);
        }

        /// <summary>
        /// As ToEnumerable, and with recursive an item that is not a T but is itself a collection
        /// is replaced by its own items, to any depth.
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(this IEnumerable items, bool recursive)
        {
            foreach (object item in items)
            {
                if (recursive && !(item is T) && item is IEnumerable && !(item is string))
                {
                    foreach (T child in ((IEnumerable)item).ToEnumerable<T>(true))
                    {
                        yield return child;
                    }
                }
                else
                {
                    yield return (T)item;
                }
            }
        }

        /// <summary>
        /// The remaining items of an enumerator; enumerating the result a second time yields
        /// nothing more.
        /// </summary>
        public static IEnumerable<object> ToEnumerable(this IEnumerator enumerator)
        {
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current;
            }
        }
    }
}
