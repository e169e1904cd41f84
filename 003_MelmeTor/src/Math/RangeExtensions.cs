using System;

namespace MelmeTor.Math
{
    public static class RangeExtensions
    {
        /// <summary>
        /// True when min &lt;= value &lt;= max.
        /// </summary>
        public static bool IsInRange<T>(this T value, T min, T max) where T : IComparable<T>
        {
            return MathUtils.IsInRange(value, min, max);
        }
    }
}
