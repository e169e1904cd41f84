using System.Collections;

namespace MelmeTor
{
    /// <summary>
    /// Reflection and hashing helpers of Utils as extension methods.
    /// </summary>
    public static class ObjectPropertyExtensions
    {
        /// <summary>
        /// Reads a property path such as "Shape.Name" one property after the other; a null on the
        /// way gives null.
        /// </summary>
        public static object GetProperty(this object target, string path)
        {
            var value = target;
            foreach (var name in path.Split('.'))
            {
                if (value == null)
                    return null;
                value = Utils.GetProperty(value, name);
            }
            return value;
        }

        public static int SafeCollectionHashCode(this IEnumerable items)
        {
            return Utils.SafeCollectionHashCode(items);
        }
    }
}
