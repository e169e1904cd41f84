using System;

namespace MelmeTor
{
    /// <summary>
    /// The null-safe tests of Utils as extension methods on any value.
    /// </summary>
    public static class ObjectExtensions
    {
        public static bool IsNull(this object value)
        {
            return Utils.IsNull(value);
        }

        public static bool IsNotNull(this object value)
        {
            return Utils.IsNotNull(value);
        }

        public static TResult IfNotNull<T, TResult>(this T value, Func<T, TResult> func, TResult defaultValue = default(TResult))
        {
            return Utils.IfNotNull(value, func, defaultValue);
        }

        public static bool AreEqual(this object a, object b)
        {
            return Utils.AreEqual(a, b);
        }

        public static bool AreSame(this object a, object b)
        {
            return Utils.AreSame(a, b);
        }

        public static int SafeGetHashCode(this object value)
        {
            return Utils.SafeGetHashCode(value);
        }

        /// <summary>
        /// ToString of the value, or the empty string for null.
        /// </summary>
        public static string SafeToString(this object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        public static dynamic ToDynamic(this object value)
        {
            return Utils.ToDynamic(value);
        }

        /// <summary>
        /// Disposes the value unless it is null.
        /// </summary>
        public static void SafeDispose(this IDisposable value)
        {
            if (value != null) value.Dispose();
        }
    }
}
