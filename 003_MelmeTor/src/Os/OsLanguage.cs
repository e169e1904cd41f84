using System.Globalization;
using System.Linq;
using MelmeTor.Application.Localization;

namespace MelmeTor.Os
{
    /// <summary>
    /// The languages of the operating system: its user interface language and the current
    /// keyboard layout.
    /// </summary>
    public class OsLanguage
    {
        /// <summary>
        /// The pack of the operating system's UI language, matched by LCID, then by its
        /// two-letter code; English when the language has no pack.
        /// </summary>
        public LanguagePack OperatingSystemLanguagePack
        {
            get
            {
                CultureInfo culture = CultureInfo.InstalledUICulture;
                var packs = LanguagePacks.Instance.Packs;
                return packs.FirstOrDefault(x => x.Lcid == culture.LCID)
                    ?? packs.FirstOrDefault(x => x.Code == culture.TwoLetterISOLanguageName)
                    ?? packs.First(x => x.Code == LocalizationDatabase.LANGUAGE_EN);
            }
        }

        public int KeyboardLayoutLCID()
        {
            return System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture.LCID;
        }
    }
}
