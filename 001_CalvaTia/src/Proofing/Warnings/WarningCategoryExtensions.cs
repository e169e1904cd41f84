/*
 * Maps each WarningCategory to a LocalizedText whose key is the enum type name followed by the
 * member name, building the table once on first use.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;

namespace CalvaTia.Proofing.Warnings
{
    public static class WarningCategoryExtensions
    {
        private static Dictionary<WarningCategory, LocalizedText> localizationTable;
        public static LocalizedText ToLocalizedText(this WarningCategory type)
        {
            if (localizationTable == null)
            {
                localizationTable = EnumExtensions.Values<WarningCategory>().ToDictionary((a) => a, (a) => new LocalizedText(typeof(WarningCategory).Name + a));
            }
            // A value cast to WarningCategory that no member defines is absent from the table, and
            // the indexer throws KeyNotFoundException.
            return localizationTable[type];
        }
    }
}
