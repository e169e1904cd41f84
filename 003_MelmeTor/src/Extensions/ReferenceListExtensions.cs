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
    }
}
