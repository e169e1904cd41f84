using System;

namespace MelmeTor.Extensions
{
    /// <summary>
    /// Null-safe chains on a single value: value.If(test).Select(f, fallback) goes on with the
    /// value only while it is not null and passes the tests.
    /// </summary>
    public static class MaybeExtensions
    {
        /// <summary>
        /// The value when it is not null and passes the test; null otherwise.
        /// </summary>
        public static T If<T>(this T value, Func<T, bool> predicate) where T : class
        {
            return value != null && predicate(value) ? value : null;
        }

        /// <summary>
        /// The selector's result for a value that is not null; defaultValue for null.
        /// </summary>
        public static TResult Select<T, TResult>(this T value, Func<T, TResult> selector, TResult defaultValue) where T : class
        {
            return value != null ? selector(value) : defaultValue;
        }

        /// <summary>
        /// The value itself: marks the step of a chain after which only a non-null value goes on.
        /// </summary>
        public static T IfNotNull<T>(this T value) where T : class
        {
            return value;
        }

        public static bool IsA<T1, T2>(this object value)
        {
            return value is T1 || value is T2;
        }
    }
}
