using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.Common.Models;

namespace CalvaTia.PptApi.Extensions
{
    /// <summary>
    /// Between a colour's theme index and the slot of the theme's colour scheme. The host numbers
    /// both alike from Dark1 (1) to FollowedHyperlink (12); the colour indices Text1, Background1,
    /// Text2 and Background2 (13 to 16) name the slots Dark1, Light1, Dark2 and Light2.
    /// </summary>
    public static class MsoThemeColorIndexExtensions
    {
        private const int FirstSlot = 1, LastSlot = 12, Text1 = 13, Background2 = 16;

        /// <summary>
        /// The theme's colours: one index for each of the twelve slots, in slot order.
        /// </summary>
        public static IEnumerable<MsoThemeColorIndex> DefaultColors()
        {
            return Enum.GetValues(typeof(MsoThemeColorSchemeIndex)).Cast<MsoThemeColorSchemeIndex>().Select(ToMsoThemeColorIndex);
        }

        /// <summary>
        /// Position (from 0) of the slot among all slots in user order (Light1, Dark1, Light2,
        /// Dark2, then the accents), the order in which palettes hold their scheme colours.
        /// </summary>
        public static int ToInt(this MsoThemeColorSchemeIndex index)
        {
            return Enum.GetValues(typeof(MsoThemeColorSchemeIndex)).Cast<MsoThemeColorSchemeIndex>().ToUserOrder().ToList().IndexOf(index);
        }

        public static MsoThemeColorIndex ToMsoThemeColorIndex(this MsoThemeColorSchemeIndex index)
        {
            return (MsoThemeColorIndex)(int)index;
        }

        /// <summary>
        /// Throws for an index that names no slot (not a theme colour, or mixed).
        /// </summary>
        public static MsoThemeColorSchemeIndex ToMsoThemeColorSchemeIndex(this MsoThemeColorIndex index)
        {
            int value = (int)index;
            if (value >= Text1 && value <= Background2) return (MsoThemeColorSchemeIndex)(value - Text1 + 1);
            if (value >= FirstSlot && value <= LastSlot) return (MsoThemeColorSchemeIndex)value;
            throw new ArgumentOutOfRangeException("index", index, "The theme colour index names no slot of the colour scheme.");
        }
    }
}
