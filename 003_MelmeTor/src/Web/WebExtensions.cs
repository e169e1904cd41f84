using System.Text.RegularExpressions;

namespace MelmeTor.Web
{
    public static class WebExtensions
    {
        private static readonly Regex EmailPattern = new Regex(
            @"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// A local part, one '@' and a domain with at least one dot, with no whitespace; null
        /// is not valid.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && EmailPattern.IsMatch(email.Trim());
        }
    }
}
