using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    public static class EnumerableExtensions
    {
        #region Skip and pick

        public static IEnumerable<T> SkipFirst<T>(this IEnumerable<T> items)
        {
            return items.Skip(1);
        }

        /// <summary>
        /// All items but the last one; an empty sequence stays empty.
        /// </summary>
        public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> items)
        {
            bool hasPrevious = false;
            T previous = default(T);
            foreach (T item in items)
            {
                if (hasPrevious)
                {
                    yield return previous;
                }
                previous = item;
                hasPrevious = true;
            }
        }

        public static T Second<T>(this IEnumerable<T> items)
        {
            return items.ElementAt(1);
        }

        public static T SecondOrDefault<T>(this IEnumerable<T> items)
        {
            return items.ElementAtOrDefault(1);
        }

        public static T Third<T>(this IEnumerable<T> items)
        {
            return items.ElementAt(2);
        }

        public static T FirstOrDefault<T>(this IEnumerable<T> items, Func<T, bool> predicate, T defaultValue)
        {
            foreach (T item in items)
            {
                if (predicate(item))
                {
                    return item;
                }
            }
            return defaultValue;
        }

        #endregion

        #region Tests

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            return !items.Any();
        }

        public static bool IsNotEmpty<T>(this IEnumerable<T> items)
        {
            return items.Any();
        }

        public static bool AnyNotNull<T>(this IEnumerable<T> items)
        {
            return items.Any(item => item != null);
        }

        /// <summary>
        /// True when both are null, or both have the same length and equal items at every
        /// position.
        /// </summary>
        public static bool ArraysEqual<T>(this T[] a, T[] b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a == null || b == null || a.Length != b.Length)
            {
                return false;
            }
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < a.Length; i++)
            {
                if (!comparer.Equals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region IndexOf

        /// <summary>
        /// Position of the first item that matches, or -1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (T item in items)
            {
                if (predicate(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public static int IndexOf<T>(this IEnumerable<T> items, T value)
        {
            return items.IndexOf(value, EqualityComparer<T>.Default);
        }

        public static int IndexOf<T>(this IEnumerable<T> items, T value, IEqualityComparer<T> comparer)
        {
            return items.IndexOf(item => comparer.Equals(item, value));
        }

        #endregion

        #region Combining

        /// <summary>
        /// Items found in every one of the sequences, in the order of the first; none for no
        /// sequences.
        /// </summary>
        public static IEnumerable<T> Intersection<T>(this IEnumerable<IEnumerable<T>> sets)
        {
            IEnumerable<T> result = null;
            foreach (IEnumerable<T> set in sets)
            {
                result = result == null ? set.Distinct() : result.Intersect(set);
            }
            return (result ?? Enumerable.Empty<T>()).ToArray();
        }

        /// <summary>
        /// Items of both sequences side by side, by position; stops at the end of the shorter one.
        /// </summary>
        public static IEnumerable<KeyValuePair<TFirst, TSecond>> Pair<TFirst, TSecond>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second)
        {
            return first.Zip(second, (a, b) => new KeyValuePair<TFirst, TSecond>(a, b));
        }

        public static IEnumerable<TResult> Pair<TFirst, TSecond, TResult>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> selector)
        {
            return first.Zip(second, selector);
        }

        /// <summary>
        /// selector applied to every ordered pair of items at two different positions, so each
        /// pair comes in both orders and no item is paired with itself.
        /// </summary>
        public static IEnumerable<TResult> JoinSelf<T, TResult>(this IEnumerable<T> items, Func<T, T, TResult> selector)
        {
            T[] array = items.ToArray();
            for (int i = 0; i < array.Length; i++)
            {
                for (int j = 0; j < array.Length; j++)
                {
                    if (i != j)
                    {
                        yield return selector(array[i], array[j]);
                    }
                }
            }
        }

        #endregion

        #region Collections

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Removes and returns the first item; an empty list throws InvalidOperationException.
        /// </summary>
        public static T Dequeue<T>(this List<T> list)
        {
            if (list.Count == 0)
            {
                throw new InvalidOperationException("The list is empty.");
            }
            T item = list[0];
            list.RemoveAt(0);
            return item;
        }

        public static Queue<T> ToQueue<T>(this IEnumerable<T> items)
        {
            return new Queue<T>(items);
        }

        /// <summary>
        /// An array of elementType holding the items; an item that does not fit that type throws.
        /// </summary>
        public static Array ToArrayOfType(this IEnumerable items, Type elementType)
        {
            object[] values = items.Cast<object>().ToArray();
            Array result = Array.CreateInstance(elementType, values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                result.SetValue(values[i], i);
            }
            return result;
        }

        /// <summary>
        /// Hands every item to print in turn, e.g. each character of a string to a writer.
        /// </summary>
        public static void ForEachPrint<T>(this IEnumerable<T> items, Action<T> print)
        {
            foreach (T item in items)
            {
                print(item);
            }
        }

        #endregion
    }
}
