using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Extensions
{
    public static class EnumConversionExtensions
    {
        /// <summary>
        /// All values of the enum type, boxed; a type that is not an enum throws ArgumentException.
        /// </summary>
        public static IEnumerable<object> Values(this Type enumType)
        {
            return Enum.GetValues(enumType).Cast<object>();
        }

        /// <summary>
        /// The member of T that text names (case-sensitive, as written by ToString), or
        /// defaultValue for null or empty text, for text naming no member, or when T is no enum.
        /// </summary>
        public static T ToEnum<T>(this string text, T defaultValue)
        {
            Type type = typeof(T);
            if (string.IsNullOrEmpty(text) || !type.IsEnum)
            {
                return defaultValue;
            }
            try
            {
                object value = Enum.Parse(type, text.Trim());
                // Parse also takes numbers; only defined members (or combinations of flags) count.
                if (Enum.IsDefined(type, value) || type.IsDefined(typeof(FlagsAttribute), false))
                {
                    return (T)value;
                }
            }
            catch (ArgumentException)
            {
            }
            catch (OverflowException)
            {
            }
            return defaultValue;
        }
    }
}
