using System.Collections.Generic;

namespace MelmeTor.Extensions
{
    public static partial class StringExtensions
    {
        /// <summary>
        /// Every index of the character from startIndex on.
        /// </summary>
        public static IEnumerable<int> IndexOfAll(this string input, char value, int startIndex)
        {
            for (int index = input.IndexOf(value, startIndex); index != -1; index = input.IndexOf(value, index + 1))
            {
                yield return index;
            }
        }
    }
}
