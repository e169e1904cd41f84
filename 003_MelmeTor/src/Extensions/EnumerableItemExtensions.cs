using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    /// <summary>
    /// Sequence operations with a single item: stepping through a sequence as a cycle, leaving one
    /// item out.
    /// </summary>
    public static class EnumerableItemExtensions
    {
        /// <summary>
        /// The item after the first one equal to current; the first item when current is the last
        /// one or is not in the sequence.
        /// </summary>
        public static T NextOrFirst<T>(this IEnumerable<T> items, T current, IEqualityComparer<T> comparer = null)
        {
            var list = items.ToList();
            var index = list.IndexOf(current, comparer ?? EqualityComparer<T>.Default);
            return index >= 0 && index + 1 < list.Count ? list[index + 1] : list.First();
        }

        /// <summary>
        /// True for a sequence that is there and holds at least one item.
        /// </summary>
        public static bool IsValid<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }

        /// <summary>
        /// All items but those equal to item; a null item leaves out nothing but nulls.
        /// </summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> items, T item)
        {
            return items.Where(a => !EqualityComparer<T>.Default.Equals(a, item));
        }
    }
}
