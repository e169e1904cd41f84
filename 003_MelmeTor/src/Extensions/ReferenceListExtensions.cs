using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    public static class ReferenceListExtensions
    {
        /// <summary>
        /// Removes every entry that is the same object as one of items; Equals is not used.
        /// </summary>
        public static void RemoveRangeRef<T>(this IList<T> list, IEnumerable<T> items) where T : class
        {
            var remove = items.ToArray();
            for (var i = list.Count - 1; i >= 0; i--)
            {
                var entry = list[i];
                if (remove.Any(item => ReferenceEquals(item, entry)))
                    list.RemoveAt(i);
            }
        }

        /// <summary>
        /// True when the very object is in items; Equals is not used.
        /// </summary>
        public static bool ContainsRef<T>(this IEnumerable<T> items, T item) where T : class
        {
            return items.Any(entry => ReferenceEquals(entry, item));
        }

        /// <summary>
        /// The position of the very object in items, or -1.
        /// </summary>
        public static int IndexOfRef<T>(this IEnumerable<T> items, T item) where T : class
        {
            var index = 0;
            foreach (var entry in items)
            {
                if (ReferenceEquals(entry, item))
                    return index;
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Removes the last entry; an empty list throws.
        /// </summary>
        public static void RemoveLast<T>(this IList<T> list)
        {
            list.RemoveAt(list.Count - 1);
        }
    }
}
