using System.Collections.Generic;
using System.Linq;

namespace CalvaTia.Common.Models
{
    public static class FontFormatComparerExtensions
    {
        /// <summary>
        /// True when the comparer cannot tell a format at indent from the same format at one of
        /// the other indents: a comparer that ignores the indent lets every level share alignment,
        /// one that compares it only equal levels.
        /// </summary>
        public static bool SharesAlignment(this IEqualityComparer<FontFormat> comparer, int indent, int[] indents)
        {
            var format = new FontFormat { Indent = indent };
            return indents.Any(other => comparer.Equals(format, format.CloneAtIndent(other)));
        }
    }
}
