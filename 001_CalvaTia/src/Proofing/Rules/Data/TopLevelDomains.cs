using System;
using System.Collections.Generic;

namespace CalvaTia.Proofing.Rules.Data
{
    /// <summary>
    /// Common top-level domains, to tell a web address from the end of a sentence.
    /// </summary>
    public static class TopLevelDomains
    {
        static readonly HashSet<string> Domains = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "com", "net", "org", "edu", "gov", "int", "mil", "info", "biz", "name", "pro", "mobi", "app", "io",
            "eu", "de", "at", "ch", "li", "lu", "nl", "be", "fr", "it", "es", "pt", "uk", "ie", "dk", "se",
            "no", "fi", "is", "pl", "cz", "sk", "hu", "si", "hr", "ro", "bg", "gr", "tr", "ru", "ua", "us",
            "ca", "mx", "br", "ar", "au", "nz", "jp", "cn", "in", "za",
        };

        /// <summary>
        /// True when the word ends in a dot and a known top-level domain, as in "example.com".
        /// </summary>
        public static bool ContainsDomainEnding(string word)
        {
            if (string.IsNullOrEmpty(word))
                return false;
            var dot = word.TrimEnd('/').LastIndexOf('.');
            return dot > 0 && Domains.Contains(word.TrimEnd('/').Substring(dot + 1));
        }
    }
}
