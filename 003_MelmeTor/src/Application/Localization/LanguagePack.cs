using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MelmeTor.Application.Localization
{
    /// <summary>
    /// One language the application knows: its code (as used by the LocalizationDatabase, e.g.
    /// "en"), its Windows LCID and its English name.
    /// </summary>
    public class LanguagePack
    {
        public LanguagePack(string code, int lcid, string englishName)
        {
            Code = code;
            Lcid = lcid;
            EnglishName = englishName;
        }

        public string Code { get; private set; }
        public int Lcid { get; private set; }
        public string EnglishName { get; private set; }

        /// <summary>
        /// Reads the packs from XML: one child element of the root per pack, with the attributes
        /// code, lcid (decimal, or hexadecimal with a 0x prefix) and englishName.
        /// </summary>
        public static IEnumerable<LanguagePack> Load(Stream stream)
        {
            var doc = XDocument.Load(new StreamReader(stream));
            return doc.Root.Elements().Select(e => new LanguagePack(
                (string)e.Attribute("code"),
                ParseLcid((string)e.Attribute("lcid")),
                (string)e.Attribute("englishName"))).ToList();
        }

        private static int ParseLcid(string text)
        {
            return text.StartsWith("0x")
                ? int.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : int.Parse(text, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return Code;
        }
    }
}
