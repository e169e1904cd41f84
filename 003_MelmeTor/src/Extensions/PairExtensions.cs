using System;
using System.Collections.Generic;

namespace MelmeTor.Extensions
{
    public static class PairExtensions
    {
        /// <summary>
        /// Pairs the items of both sequences in order, as far as the longer one goes; the shorter
        /// one is padded with default values (null for classes).
        /// </summary>
        public static IEnumerable<TResult> PairToLonger<T1, T2, TResult>(this IEnumerable<T1> first, IEnumerable<T2> second, Func<T1, T2, TResult> selector)
        {
            using (var e1 = first.GetEnumerator())
            using (var e2 = second.GetEnumerator())
            {
                while (true)
                {
                    var has1 = e1.MoveNext();
                    var has2 = e2.MoveNext();
                    if (!has1 && !has2)
                        yield break;
                    yield return selector(has1 ? e1.Current : default(T1), has2 ? e2.Current : default(T2));
                }
            }
        }
    }
}
