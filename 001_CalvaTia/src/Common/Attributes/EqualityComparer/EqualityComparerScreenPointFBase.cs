/*
 * Compares points one component at a time with an injected float comparer: points are equal only
 * when both X and Y match, and the hash combines both component hashes.
 */
using MelmeTor.Math;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    public class EqualityComparerScreenPointFBase : System.Collections.Generic.IEqualityComparer<object>
    {
        private readonly System.Collections.Generic.IEqualityComparer<object> _floatComparer;


        public EqualityComparerScreenPointFBase(System.Collections.Generic.IEqualityComparer<object> floatComparer)
        {
            _floatComparer = floatComparer;
        }


        public bool Equals(object x, object y)
        {
            var a = x as PointF;
            var b = y as PointF;
            return _floatComparer.Equals(a.X, b.X) && _floatComparer.Equals(a.Y, b.Y);
        }

        public int GetHashCode(object obj)
        {
            var pt = obj as PointF;
            // XOR of the component hashes; points that are equal hash alike when the float
            // comparer's hash agrees with its Equals.
            return _floatComparer.GetHashCode(pt.X) ^ _floatComparer.GetHashCode(pt.Y);
        }
    }
}
