using System;

namespace MelmeTor.Extensions
{
    /// <summary>
    /// Type tests as extension methods, for values and for exceptions with a given message or error code.
    /// </summary>
    public static class TypeTestExtensions
    {
        public static bool IsA<T>(this object value)
        {
            return value is T;
        }

        /// <summary>
        /// True when the exception is a T whose message contains the given text.
        /// </summary>
        public static bool IsA<T>(this Exception exception, string message) where T : Exception
        {
            return exception is T && message != null && exception.Message != null && exception.Message.Contains(message);
        }

        /// <summary>
        /// True when the exception is a T whose error code (the low word of its HResult) is the given code.
        /// </summary>
        public static bool IsA<T>(this Exception exception, int errorCode) where T : Exception
        {
            return exception is T && (exception.HResult & 0xFFFF) == errorCode;
        }
    }
}
