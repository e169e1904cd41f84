using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    public static class SequenceAndTextExtensions
    {
        /// <summary>Case-insensitive, ordinal; two nulls are equal.</summary>
        public static bool EqualsSafeIgnoreCase(this string text, string other)
        {
            return string.Equals(text, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the Win32 error code (the low word of the HResult) of the exception is code.
        /// </summary>
        public static bool IsError(this Exception exception, int code)
        {
            return (exception.HResult & 0xFFFF) == code;
        }

        /// <summary>True when the exception's message contains the text.</summary>
        public static bool IsA(this Exception exception, string message)
        {
            return message != null && exception.Message != null && exception.Message.Contains(message);
        }

        /// <summary>The same sequence, or one with equal distinct items in the same order (repeats count once).</summary>
        public static bool IsSameOrEqual<T>(this IEnumerable<T> items, IEnumerable<T> other)
        {
            return ReferenceEquals(items, other) || (items != null && other != null && items.Distinct().SequenceEqual(other.Distinct()));
        }

        /// <summary>True for a lazily evaluated sequence, false for a collection or array.</summary>
        public static bool IsDeferred<T>(this IEnumerable<T> items)
        {
            return !(items is ICollection || items is ICollection<T> || items is IReadOnlyCollection<T>);
        }

        /// <summary>The first item; throws when the list is empty.</summary>
        public static T AccessFirst<T>(this IList<T> items)
        {
            return items[0];
        }

        /// <summary>The items whose runtime type is exactly T (not a subclass).</summary>
        public static IEnumerable<T> OfExactType<T>(this IEnumerable items)
        {
            return items.OfType<T>().Where(a => a.GetType() == typeof(T));
        }
    }
}
