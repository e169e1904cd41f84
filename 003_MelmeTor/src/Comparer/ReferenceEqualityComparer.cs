using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MelmeTor.Comparer
{
    /// <summary>
    /// Compares by identity, ignoring any Equals override.
    /// </summary>
    public class ReferenceEqualityComparer<T> : IEqualityComparer<T> where T : class
    {
        public bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
