namespace MelmeTor.Application.Localization
{
    public static class FormatExtensions
    {
        /// <summary>
        /// string.Format with the text as the format.
        /// </summary>
        public static string f(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
