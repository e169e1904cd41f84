using System;
using System.Collections.Generic;
using System.Linq;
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
        public static bool IsValidEmail(this string email)
        {
            return !string.IsNullOrEmpty(email) && EmailPattern.IsMatch(email.Trim());
        }
    
        /// <summary>
        /// The pairs as a URL query (without '?'): key=value joined by '&amp;', both escaped.
        /// </summary>
        public static string ToHttpString(this IDictionary<string, string> args)
        {
            return string.Join("&", args.Select(a => Uri.EscapeDataString(a.Key) + "=" + Uri.EscapeDataString(a.Value ?? string.Empty)));
        }
    }
}
