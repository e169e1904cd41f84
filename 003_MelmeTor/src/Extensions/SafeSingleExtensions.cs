using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    public static class SafeSingleExtensions
    {
        /// <summary>
        /// The only item; default (null) when there is none or more than one, where SingleOrDefault would throw.
        /// </summary>
        public static T SafeSingleOrDefault<T>(this IEnumerable<T> items)
        {
            var firstTwo = items.Take(2).ToArray();
            return firstTwo.Length == 1 ? firstTwo[0] : default(T);
        }
    }
}
