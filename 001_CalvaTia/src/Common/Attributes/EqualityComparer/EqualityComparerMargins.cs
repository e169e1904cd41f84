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
        /// The hash ignores the rounding used by Equals, so equal-after-rounding margins may hash
        /// differently.
        /// </summary>
        public int GetHashCode(object obj)
        { return obj.GetHashCode(); }
    }
}
