using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    /// <summary>
    /// Filters of a sequence by the type of its items, and positional helpers of lists.
    /// </summary>
    public static class SequenceTypeExtensions
    {
        /// <summary>
        /// The first item that is a T, or null.
        /// </summary>
        public static T FirstOfType<T>(this IEnumerable items)
        {
            return items.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The items that are not a T, in their order.
        /// </summary>
        public static IEnumerable<object> NotOfType<T>(this IEnumerable items)
        {
            return items.Cast<object>().Where(item => !(item is T));
        }

        /// <summary>
        /// Runs action on every item, in order.
        /// </summary>
        public static void Each<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>
        /// Each item with its position, counted from 0.
        /// </summary>
        public static IEnumerable<Tuple<int, T>> ToIndexedEnumerable<T>(this IEnumerable<T> items)
        {
            return items.Select((item, index) => Tuple.Create(index, item));
        }

        /// <summary>
        /// Removes the last item and returns it; an empty list throws.
        /// </summary>
        public static T Pop<T>(this IList<T> list)
        {
            ThrowUtils.ThrowIfFalse<InvalidOperationException>(list.Count > 0, "The list is empty.");
            var last = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            return last;
        }

        /// <summary>
        /// The code of the exception: its HResult, as the host reports it.
        /// </summary>
        public static string ToErrorCode(this Exception exception)
        {
            return exception == null ? string.Empty : string.Format("0x{0:X8}", exception.HResult);
        }

        /// <summary>
        /// The text ending with suffix: suffix is added unless the text ends with it already.
        /// </summary>
        public static string WithSuffix(this string text, string suffix)
        {
            text = text ?? string.Empty;
            return string.IsNullOrEmpty(suffix) || text.EndsWith(suffix, StringComparison.Ordinal) ? text : text + suffix;
        }
    }
}
