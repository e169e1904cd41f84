using System.Linq;

namespace MelmeTor
{
    public static class EqualsAnyExtensions
    {
        /// <summary>
        /// True when the value equals one of the candidates (Equals, so null equals null).
        /// </summary>
        public static bool EqualsAny<T>(this T value, params T[] candidates)
        {
            return candidates.Any(c => Equals(value, c));
        }
    }
}
