using MelmeTor.Application.Localization;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Reads the models' localized strings (exception messages, names) by key from the
    /// localization database, in the current language.
    /// </summary>
    internal static class LocRm
    {
        public static string GetString(string key)
        {
            return new LocalizedText(key).ToString();
        }
    }
}
