using System;
using MelmeTor.Extensions;

namespace MelmeTor.Application.Localization
{
    public class LocalizedTextMarkup
    {
        public static readonly string           BEGIN               = "<<";
        public static readonly string           END                 = ">>";

        /// <summary>
        /// Throws on a null text; "&lt;&lt;&gt;&gt;" counts as markup and parses to an empty id.
        /// </summary>
        public static bool                      IsLocalizedTextMarkup(string text)
                                                                    { return text.StartsWith(BEGIN) && text.EndsWith(END); }

        /// <summary>
        /// Unlocalized texts and texts with an empty id are written as their plain text, so Parse
        /// reads them back as UnlocalizedText.
        /// </summary>
        public static string                    ToString(LocalizedText text)
                                                                    { return text is UnlocalizedText || text.Id == string.Empty ? text.ToString() : BEGIN + text.Id + END; }

        /// <summary>
        /// Parses a string and turns it into a LocalizedText.
        /// If string does not contain a markup it returns a simple UnlocalizedText.
        /// Otherwise it turns it into a LocalizedText with the given id contained within the markup accordingly.
        /// </summary>
        public static LocalizedText             Parse(string text)
                                                                    { return IsLocalizedTextMarkup(text) ? new LocalizedText(text.StripBegin(BEGIN).StripEnd(END)) : new UnlocalizedText(text); }
    }
}
