/*
 * Delegates to one static EqualityComparerScreenPointFAdjustable built with
 * FLOAT_EQUALITY_DECIMALS, so points compare by X and Y at the same precision as
 * EqualityComparerScreenFloat.
 */
using CalvaTia.Common.Models;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    public class EqualityComparerScreenPointF : Singleton<EqualityComparerScreenPointF>, System.Collections.Generic.IEqualityComparer<object>
    {
        private static System.Collections.Generic.IEqualityComparer<object> _equalityComparerScreenPoint = new EqualityComparerScreenPointFAdjustable(ShapeAlignmentUtils.FLOAT_EQUALITY_DECIMALS);

        public bool Equals(object x, object y)
        {
            return _equalityComparerScreenPoint.Equals(x, y);
        }


        public int GetHashCode(object obj)
        {
            return _equalityComparerScreenPoint.GetHashCode(obj);
        }
    }
}
