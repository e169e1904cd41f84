using System;

namespace MelmeTor.Extensions
{
    public static class NullableExtensions
    {
        /// <summary>
        /// selector applied to the value when there is one, else defaultValue.
        /// </summary>
        public static TResult Select<T, TResult>(this T? value, Func<T, TResult> selector, TResult defaultValue) where T : struct
        {
            return value.HasValue ? selector(value.Value) : defaultValue;
        }
    }
}
