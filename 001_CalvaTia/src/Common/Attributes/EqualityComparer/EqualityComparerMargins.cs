using CalvaTia.Common.Models;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    /// <summary>
    /// Margins match when equal after rounding to the shared float equality decimals.
    /// </summary>
    public class EqualityComparerMargins : Singleton<EqualityComparerMargins>, System.Collections.Generic.IEqualityComparer<object>
    {
        public bool Equals(object x, object y)
        {
            return Margins.Equals(x as Margins, y as Margins, ShapeAlignmentUtils.FLOAT_EQUALITY_DECIMALS);
        }

        /// <summary>
        /// All margins share one hash, so margins that Equals matches after rounding always hash
        /// alike.
        /// </summary>
        public int GetHashCode(object obj)
        { return 0; }
    }
}
