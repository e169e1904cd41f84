using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    public static class SequenceMatchExtensions
    {
        /// <summary>
        /// The first element that is not null; default when there is none.
        /// </summary>
        public static T FirstNotNullOrDefault<T>(this IEnumerable<T> source) where T : class
        {
            return source.FirstOrDefault(a => a != null);
        }

        /// <summary>
        /// Whether any of the texts ends with the given end (ordinal comparison).
        /// Example: {"1_Title Slide"} matches "Title Slide".
        /// </summary>
        public static bool IsMatchingEnd(this IEnumerable<string> texts, string end)
        {
            return end != null && texts.Any(a => a != null && a.EndsWith(end, StringComparison.Ordinal));
        }
    }
}
