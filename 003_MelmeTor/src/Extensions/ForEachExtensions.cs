using System;
using System.Collections.Generic;

namespace MelmeTor.Extensions
{
    public static class ForEachExtensions
    {
        /// <summary>
        /// Runs action on every item at once, in order (kept under its old name; a plain
        /// foreach does the same).
        /// </summary>
        public static void ForEach_DEPRECATED<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            ForEach_DEPRECATED(items, action);
        }
    }
}
