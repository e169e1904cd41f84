namespace MelmeTor
{
    /// <summary>
    /// Hidden-string lookup. Nothing is decoded: each call returns a placeholder made from its
    /// number, such as "w.axo(123)". The placeholder holds no braces, so string.Format on it
    /// never throws (it drops the arguments).
    /// </summary>
    public static class w
    {
        // Named constants: the keys of the settings texts (prefix + id + suffix) and the title keys
        // of the settings that the settings tree lists first.
        public const string _4__SlideProof = "SlideProof_";
        public const string UnderscoreTitle = "_Title";
        public const string UnderscoreDescription = "_Description";
        public const string SettingIdUltimate = _4__SlideProof + "Ultimate" + UnderscoreTitle;
        public const string SettingIdSlideWindow = _4__SlideProof + "SlideWindow" + UnderscoreTitle;
        public const string SettingIdSpreadScreen = _4__SlideProof + "SpreadScreen" + UnderscoreTitle;
        public const string SettingIdGrid = _4__SlideProof + "Grid" + UnderscoreTitle;
        public const string SettingIdZoom = _4__SlideProof + "Zoom" + UnderscoreTitle;

        // Named separators. UnicodeEmpty is a zero-width space: it shows as nothing but, unlike
        // an empty text, still holds its place among the arguments of a command line.
        public const string _ = "_";
        public const string UnicodeEmpty = "\u200B";

        public static string axo(int id)
        {
            return "w.axo(" + id + ")";
        }
    }
}
