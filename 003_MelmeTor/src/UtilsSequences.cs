using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor
{
    public static partial class Utils
    {
        /// <summary>
        /// True when both sequences are null, or have the same length and equal items pair by pair
        /// as decided by equals.
        /// </summary>
        public static bool AreEqual<T>(IEnumerable<T> a, IEnumerable<T> b, Func<T, T, bool> equals)
        {
            if (a == null || b == null)
                return a == null && b == null;
            var x = a.ToArray();
            var y = b.ToArray();
            return x.Length == y.Length && x.Zip(y, equals).All(same => same);
        }
    }
}
