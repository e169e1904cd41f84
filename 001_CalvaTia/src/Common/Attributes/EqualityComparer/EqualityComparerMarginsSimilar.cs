/*
 * Counts two margins as equal when ShapeAlignmentUtils.IsSimilar finds them within
 * MAX_DIFF_HEURISTIC; arguments that aren't Margins reach it as null.
 */
using CalvaTia.Common.Models;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    public class EqualityComparerMarginsSimilar : Singleton<EqualityComparerMarginsSimilar>, System.Collections.Generic.IEqualityComparer<object>
    {
        public bool Equals(object x, object y)
        {
            return ShapeAlignmentUtils.IsSimilar(x as Margins, y as Margins, ShapeAlignmentUtils.MAX_DIFF_HEURISTIC);
        }

        /// <summary>
        /// Throws, so this comparer cannot back hashed collections.
        /// </summary>
        public int GetHashCode(object obj)
        { throw new System.NotSupportedException(); }
    }
}
