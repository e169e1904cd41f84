using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// All values of the enum type T, in the order of their numeric values.
        /// </summary>
        public static IEnumerable<T> Values<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
