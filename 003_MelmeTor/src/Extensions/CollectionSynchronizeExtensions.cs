using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    public static class CollectionSynchronizeExtensions
    {
        /// <summary>
        /// Removes the items that source lacks and adds those of source that are missing, so
        /// items already present stay where they are (and bound views keep them).
        /// </summary>
        public static void SynchronizeWith<T>(this ICollection<T> target, IEnumerable<T> source)
        {
            var items = source.ToArray();
            foreach (var item in target.Where(a => !items.Contains(a)).ToArray())
            {
                target.Remove(item);
            }
            foreach (var item in items.Where(a => !target.Contains(a)))
            {
                target.Add(item);
            }
        }
    }
}
