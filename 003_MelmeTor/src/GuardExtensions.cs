using System;

namespace MelmeTor
{
    public static class GuardExtensions
    {
        /// <summary>
        /// The value itself; ArgumentNullException naming the argument when it is null.
        /// </summary>
        public static T GuardArgumentNull<T>(this T value, string name) where T : class
        {
            ThrowUtils.ThrowIfArgNull(value, name);
            return value;
        }

        /// <summary>
        /// Runs action on the value unless it is null; true when it ran.
        /// </summary>
        public static bool IsNotNull<T>(this T value, Action<T> action)
        {
            if (Utils.IsNull(value))
                return false;
            action(value);
            return true;
        }
    }
}
