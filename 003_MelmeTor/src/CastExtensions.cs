using System;

namespace MelmeTor
{
    public static class CastExtensions
    {
        /// <summary>
        /// Utils.ToCast as an extension: casts, converting numbers and other IConvertible values
        /// where a plain cast cannot (e.g. an Office variant holding a double to int).
        /// </summary>
        public static T ToCast<T>(this object value)
        {
            return Utils.ToCast<T>(value);
        }

        /// <summary>
        /// The value as the given type: unchanged when it already is one, else converted through
        /// IConvertible (null stays null).
        /// </summary>
        public static object CastTo(this object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
