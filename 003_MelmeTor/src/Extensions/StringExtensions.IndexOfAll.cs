using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MelmeTor.Extensions
{
    public static partial class StringExtensions
    {
        /// <summary>
        /// Indexes the of all.
        /// </summary>
        /// <returns>The of all.</returns>
        /// <param name="input">Input.</param>
        /// <param name="value">Value.</param>
        public static IEnumerable<int> IndexOfAll(this string input, string value)
        {
            // Searching again from index + 1 lets matches overlap, so "aaaa" with "aa" gives 0, 1
            // and 2. The comparison is culture-sensitive.
            for (int index = input.IndexOf(value); index != -1; index = input.IndexOf(value, index + 1))
            {
                yield return index;
            }
        }
        /// <summary>
        /// Camelizes the specified input.
        /// </summary>
        /// <returns>The parts of the specified string.</returns>
        /// <param name="input">Input.</param>
        public static IEnumerable<string> Camelize(this string input)
        {
            var sb = new StringBuilder();
            Char? last = null;
            foreach (var index in input)
            {
                // A part starts only where a lowercase letter is followed by an uppercase one, so
                // "parseXMLFile" gives "parse" and "XMLFile".
                if (last != null && Char.IsUpper(index) && Char.IsLower(last.Value) && !Char.IsWhiteSpace(last.Value))
                {
                    yield return sb.ToString();
                    sb = new StringBuilder();
                }
                sb.Append(index);
                last = index;
            }
            // The last part is always returned, so empty input yields one empty string.
            yield return sb.ToString();
        }
    }
}
