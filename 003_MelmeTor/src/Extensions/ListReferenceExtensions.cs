using System.Collections.Generic;

namespace MelmeTor.Extensions
{
    public static class ListReferenceExtensions
    {
        /// <summary>
        /// Removes the first item that is the very same object (not merely equal); false when the
        /// list does not hold it.
        /// </summary>
        public static bool RemoveRef<T>(this IList<T> list, T item) where T : class
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], item))
                {
                    list.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
    }
}
