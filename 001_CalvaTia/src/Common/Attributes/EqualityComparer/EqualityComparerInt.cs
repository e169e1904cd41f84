/*
 * Compares boxed ints by value for code that takes an object comparer; the casts throw if either
 * argument isn't an int.
 */
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.EqualityComparer
{
    public class EqualityComparerInt : Singleton<EqualityComparerInt>, System.Collections.Generic.IEqualityComparer<object>
    {
        public bool Equals(object x, object y)
        {
            return (int)x == (int)y;
        }

        public int GetHashCode(object obj)
        { return ((int)obj).GetHashCode(); }
    }
}
