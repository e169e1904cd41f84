/*
 * Translates font styling to and from FontEmphasis flags for text fonts (Font2) and for the Office
 * Core and PowerPoint chart fonts. ToEmphasis reads bold, italic, underline and strikethrough into
 * flags, Apply writes flags back as explicit on/off values, and CountFlags counts the flags that
 * are set.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using ChartFont = Microsoft.Office.Core.ChartFont;
using XlUnderlineStyle = Microsoft.Office.Core.XlUnderlineStyle;

namespace CalvaTia.Common.Models
{
    public static class FontEmphasisExtensions
    {
        public static FontEmphasis ToEmphasis(this Font2 font)
        {
            return ToEmphasis(font.Bold, font.Italic, font.UnderlineStyle, font.StrikeThrough);
        }

        /// <summary>
        /// The result is never None: a font with no emphasis is reported as Clean.
        /// </summary>
        public static FontEmphasis ToEmphasis(MsoTriState bold, MsoTriState italic, MsoTextUnderlineType unterline,
                                                MsoTriState strikeThrough)
        {
            var result = FontEmphasis.None;
            if (bold.ToBool()) result |= FontEmphasis.Bold;
            if (italic.ToBool()) result |= FontEmphasis.Italic;
            // Any underline style other than none, including a mixed one, counts as Underline.
            if (unterline != MsoTextUnderlineType.msoNoUnderline) result |= FontEmphasis.Underline;
            if (strikeThrough.ToBool()) result |= FontEmphasis.StrikeThrough;
            if (result == FontEmphasis.None) result = FontEmphasis.Clean;
            return result;
        }

        /// <summary>
        /// The chart font properties are unboxed straight to bool, so the call throws if a property
        /// returns anything but a boxed bool.
        /// </summary>
        public static FontEmphasis ToEmphasis(this ChartFont font)
        {
            var result = FontEmphasis.None;
            if ((bool) font.Bold) result |= FontEmphasis.Bold;
            if ((bool) font.Italic) result |= FontEmphasis.Italic;
            // Underline is compared as an int against the "none" style, so every other style sets
            // the Underline flag.
            if (font.Underline.ToCast<int>() != (int) XlUnderlineStyle.xlUnderlineStyleNone) result |= FontEmphasis.Underline;
            if ((bool) font.StrikeThrough) result |= FontEmphasis.StrikeThrough;
            if (result == FontEmphasis.None) result = FontEmphasis.Clean;
            return result;
        }

        /// <summary>
        /// Same logic as the Office Core overload, for PowerPoint's own ChartFont type, whose
        /// property is spelled Strikethrough.
        /// </summary>
        public static FontEmphasis ToEmphasis(this Microsoft.Office.Interop.PowerPoint.ChartFont font)
        {
            var result = FontEmphasis.None;
            if ((bool) font.Bold) result |= FontEmphasis.Bold;
            if ((bool) font.Italic) result |= FontEmphasis.Italic;
            if (font.Underline.ToCast<int>() != (int)XlUnderlineStyle.xlUnderlineStyleNone) result |= FontEmphasis.Underline;
            if ((bool) font.Strikethrough) result |= FontEmphasis.StrikeThrough;
            if (result == FontEmphasis.None) result = FontEmphasis.Clean;
            return result;
        }

        /// <summary>
        /// Every attribute is set explicitly: a flag absent from emphasis switches that attribute
        /// off, and Underline always writes a single line, so double or other underline styles do
        /// not survive a read/apply round trip.
        /// </summary>
        public static void Apply(this FontEmphasis emphasis, Font2 font)
        {
            font.Bold = (emphasis & FontEmphasis.Bold) == FontEmphasis.Bold ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            font.Italic = (emphasis & FontEmphasis.Italic) == FontEmphasis.Italic
                              ? MsoTriState.msoTrue
                              : MsoTriState.msoFalse;
            font.UnderlineStyle = (emphasis & FontEmphasis.Underline) == FontEmphasis.Underline
                                      ? MsoTextUnderlineType.msoUnderlineSingleLine
                                      : MsoTextUnderlineType.msoNoUnderline;
            font.StrikeThrough = (emphasis & FontEmphasis.StrikeThrough) == FontEmphasis.StrikeThrough
                                     ? MsoTriState.msoTrue
                                     : MsoTriState.msoFalse;
        }

        /// <summary>
        /// Chart fonts take plain bools; underline again maps only to single or none.
        /// </summary>
        public static void Apply(this FontEmphasis emphasis, ChartFont font)
        {
            font.Bold = (emphasis & FontEmphasis.Bold) == FontEmphasis.Bold;
            font.Italic = (emphasis & FontEmphasis.Italic) == FontEmphasis.Italic;
            font.Underline = (emphasis & FontEmphasis.Underline) == FontEmphasis.Underline
                                 ? XlUnderlineStyle.xlUnderlineStyleSingle
                                 : XlUnderlineStyle.xlUnderlineStyleNone;
            font.StrikeThrough = (emphasis & FontEmphasis.StrikeThrough) == FontEmphasis.StrikeThrough;
        }

        /// <summary>
        /// PowerPoint ChartFont twin of the overload above, differing only in the Strikethrough
        /// spelling.
        /// </summary>
        public static void Apply(this FontEmphasis emphasis, Microsoft.Office.Interop.PowerPoint.ChartFont font)
        {
            font.Bold = (emphasis & FontEmphasis.Bold) == FontEmphasis.Bold;
            font.Italic = (emphasis & FontEmphasis.Italic) == FontEmphasis.Italic;
            font.Underline = (emphasis & FontEmphasis.Underline) == FontEmphasis.Underline
                                 ? XlUnderlineStyle.xlUnderlineStyleSingle
                                 : XlUnderlineStyle.xlUnderlineStyleNone;
            font.Strikethrough = (emphasis & FontEmphasis.StrikeThrough) == FontEmphasis.StrikeThrough;
        }

        public static int CountFlags(this FontEmphasis flags)
        {
            // Counts every defined FontEmphasis value except None whose bits are all set in flags;
            // a combined value counts too when all its bits are present. Example: Bold|Italic
            // gives 2 if only single-bit flags are defined.
            return EnumExtensions.Values<FontEmphasis>().Where(enumFlag => enumFlag != FontEmphasis.None && flags.HasFlag(enumFlag)).Count();
        }
    }
}
