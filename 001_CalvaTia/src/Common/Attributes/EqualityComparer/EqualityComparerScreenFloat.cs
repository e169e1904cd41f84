/*
 * Delegates to one static EqualityComparerFloatAdjustable built with FLOAT_EQUALITY_DECIMALS, so
 * Equals, GetHashCode and RoundForEquality share its precision.
 */
using CalvaTia.Common.Models;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    public class EqualityComparerScreenFloat : Singleton<EqualityComparerScreenFloat>, System.Collections.Generic.IEqualityComparer<object>
    {
        private static EqualityComparerFloatAdjustable _equalityComparerFloat = new EqualityComparerFloatAdjustable(ShapeAlignmentUtils.FLOAT_EQUALITY_DECIMALS);

        public bool Equals(object x, object y)
        {
            return _equalityComparerFloat.Equals(x, y);
        }


        public int GetHashCode(object obj)
        {
            return _equalityComparerFloat.GetHashCode(obj);
        }


        /// <summary>
        /// Static, so callers such as EqualityComparerScreenFloatRange can apply the same rounding
        /// without an instance.
        /// </summary>
        public static float RoundForEquality(float value)
        {
            return _equalityComparerFloat.RoundForEquality(value);
        }
    }
}
