/*
 * Converts between plain bool/float values and Office effect enums, spots text ranges with mixed
 * formatting, and sorts theme colour indexes into the order users see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Extensions;
using Size = System.Windows.Size;

namespace CalvaTia.Common.Models
{
    public static class Extensions
    {
        /// <summary>
        /// The reverse mappings below treat any non-None type as true, so a round trip turns any
        /// other reflection or soft-edge type into type 1.
        /// </summary>
        public static MsoReflectionType ToReflectionType(this bool value)
        {
            return value ? MsoReflectionType.msoReflectionType1 : MsoReflectionType.msoReflectionTypeNone;
        }

        public static bool ToBool(this MsoReflectionType value)
        {
            return value != MsoReflectionType.msoReflectionTypeNone;
        }

        /// <summary>
        /// True maps to a fixed 10-point radius; ToGlowBool reads any non-zero radius as true, so a
        /// round trip normalises every glow to 10.
        /// </summary>
        public static float ToGlowRadius(this bool value)
        {
            return value ? 10 : 0;
        }

        public static bool ToGlowBool(this float value)
        {
            return value != 0;
        }

        public static MsoSoftEdgeType ToSoftEdgeType(this bool value)
        {
            return value ? MsoSoftEdgeType.msoSoftEdgeType1 : MsoSoftEdgeType.msoSoftEdgeTypeNone;
        }

        public static bool ToBool(this MsoSoftEdgeType value)
        {
            return value != MsoSoftEdgeType.msoSoftEdgeTypeNone;
        }

        /// <summary>
        /// True when the range has no single font name or when bold, italic, underline, font colour
        /// type, language or alignment is reported as mixed, i.e. the range has no uniform
        /// formatting.
        /// </summary>
        public static bool IsAmbiguous(this TextRange2 textRange)
        {
            var font = textRange.Font;
            var paragraphFormat = textRange.ParagraphFormat;

            return string.IsNullOrEmpty(font.Name) || font.Bold == MsoTriState.msoTriStateMixed ||
                   font.Italic == MsoTriState.msoTriStateMixed ||
                   font.UnderlineStyle == MsoTextUnderlineType.msoUnderlineMixed ||
                   font.Fill.ForeColor.Type == MsoColorType.msoColorTypeMixed ||
                   textRange.LanguageID == MsoLanguageID.msoLanguageIDMixed ||
                   paragraphFormat.Alignment == MsoParagraphAlignment.msoAlignMixed;
        }

        public static IEnumerable<MsoThemeColorSchemeIndex> ToUserOrder(this IEnumerable<MsoThemeColorSchemeIndex> colors)
        {
            return colors.OrderBy(a => a, new MsoThemeColorSchemeIndexComparer());
        }

        /// <summary>
        /// The four light/dark indexes get ranks 1–4 and all others keep their enum value. The
        /// library numbers Dark1, Light1, Dark2 and Light2 as 1–4 and the rest from 5 up, so the
        /// effect is to swap each light/dark pair: Light1(2)→1, Dark1(1)→2, Accent1 stays 5.
        /// </summary>
        public class MsoThemeColorSchemeIndexComparer : Comparer<MsoThemeColorSchemeIndex>
        {
            public override int Compare(MsoThemeColorSchemeIndex x, MsoThemeColorSchemeIndex y)
            {
                // Ranks are small positive ints, so the subtraction cannot overflow.
                return GetOrder(x) - GetOrder(y);
            }

            int GetOrder(MsoThemeColorSchemeIndex a)
            {
                switch (a)
                {
                    case MsoThemeColorSchemeIndex.msoThemeLight1:
                        return 1;
                    case MsoThemeColorSchemeIndex.msoThemeDark1:
                        return 2;
                    case MsoThemeColorSchemeIndex.msoThemeLight2:
                        return 3;
                    case MsoThemeColorSchemeIndex.msoThemeDark2:
                        return 4;
                    default:
                        return (int)a;
                }
            }
        }
    }
}
