using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Comparer
{
    /// <summary>
    /// Two sequences are equal when each item of one has an equal item (by the element comparer)
    /// in the other; order and repeats do not matter.
    /// </summary>
    public class SetEqualityComparer<T> : IEqualityComparer<IEnumerable<T>>
    {
        public SetEqualityComparer(IEqualityComparer<T> elementComparer)
        {
            ElementComparer = elementComparer ?? EqualityComparer<T>.Default;
        }

        public IEqualityComparer<T> ElementComparer { get; private set; }

        public bool Equals(IEnumerable<T> x, IEnumerable<T> y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            var a = x.ToArray();
            var b = y.ToArray();
            return a.All(item => b.Contains(item, ElementComparer)) && b.All(item => a.Contains(item, ElementComparer));
        }

        /// <summary>
        /// The same for every sequence, so hashed lookups fall back to Equals: element comparers
        /// here may match within a tolerance, which no item hash can follow.
        /// </summary>
        public int GetHashCode(IEnumerable<T> obj)
        {
            return 0;
        }
    }
}
