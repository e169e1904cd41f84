using MelmeTor.Application.Localization;

namespace CalvaTia.PluginConvert
{
    public static class LanguageUtils
    {
        /// <summary>
        /// The text of the id in the current language; see LocalizedText.
        /// </summary>
        public static string GetString(string id)
        {
            return new LocalizedText(id).ToString();
        }
    }
}
