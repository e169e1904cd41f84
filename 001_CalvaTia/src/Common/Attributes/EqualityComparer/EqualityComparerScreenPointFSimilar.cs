/*
 * Treats two points as equal when ShapeAlignmentUtils.IsSimilar finds them within
 * MAX_DIFF_HEURISTIC; since GetHashCode throws, it serves direct comparisons only, not hashed
 * collections.
 */
using CalvaTia.Common.Models;
using MelmeTor.Math;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    public class EqualityComparerScreenPointFSimilar : Singleton<EqualityComparerScreenPointFSimilar>,
                                                               System.Collections.Generic.IEqualityComparer<object>
    {
        public bool Equals(object x, object y)
        {
            // Arguments that aren't PointF reach IsSimilar as null.
            var a = x as PointF;
            var b = y as PointF;

            return ShapeAlignmentUtils.IsSimilar(a, b, ShapeAlignmentUtils.MAX_DIFF_HEURISTIC);
        }


        public int GetHashCode(object obj)
        { throw new System.NotSupportedException(); }
    }
}
