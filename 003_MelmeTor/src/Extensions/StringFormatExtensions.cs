namespace MelmeTor.Extensions
{
    public static partial class StringExtensions
    {
        /// <summary>
        /// string.Format with the text as the format.
        /// </summary>
        public static string StringFormat(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static string Format(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
