using Microsoft.Office.Core;
using MelmeTor;
using Color = CalvaTia.Common.Models.Color;
using ThemeColor = CalvaTia.Common.Models.ThemeColor;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Extensions
{
    public static class ColorExtensions
    {
        public static double[] ColorSchemeShadeFactors(this Color color)
        {
            double[] shadeFactors;
            // L is a 0.0 to 1.0 fraction scaled to a 0 to 255 integer and truncated. For example,
            // L = 0.199 gives 50 and falls in the dark band.
            int luminance = (int)(color.L * 255.0); // Percentage of white
            
            // Very dark colours get only positive factors, so every variant is lighter. Very light
            // colours get only negative factors, so every variant is darker.
            if (luminance == 0) // Black
            {
                shadeFactors = new double[] { 0.5, 0.35, 0.25, 0.15, 0.05 };
            }
            else if (luminance >= 1 && luminance <= 50) // Dark gray to dark red
            {
                shadeFactors = new double[] { 0.9, 0.75, 0.5, 0.25, 0.1 };
            }
            else if (luminance >= 204 && luminance <= 254) // Light green, even lighter gray and so on
            {
                shadeFactors = new double[] { -0.1, -0.25, -0.5, -0.75, -0.9 };
            }
            else if (luminance == 255) // White
            {
                shadeFactors = new double[] { -0.05, -0.15, -0.25, -0.35, -0.5 };
            }
            else // Green, blue, red...
            {
                // Mid luminance (51 to 203) gives three tints followed by two shades.
                shadeFactors = new double[] { 0.8, 0.6, 0.4, -0.25, -0.5 };
            }

            return shadeFactors;
        }

        /// <summary>
        /// Gets a shaded (tinted or toned) color.
        /// </summary>
        /// <param name="color">The color used to create the shaded color.</param>
        /// <param name="shadeFactor">A value between -1.0 and 1.0. Negative for toning, positive for tinting.</param>
        /// <returns>The shaded color.</returns>
        public static Color ShadedColor(this Color color, double shadeFactor)
        {
            double luminance = color.L;

            // A tint moves luminance toward 1 by the given fraction. For example, L = 0.4 with a
            // factor of 0.6 gives 1 - 0.4 * 0.6 = 0.76. A factor of exactly 0 leaves L unchanged.
            if (shadeFactor > 0.0) // Tinted
                luminance = 1.0 - (1.0 - shadeFactor) * (1.0 - luminance);
            else if (shadeFactor < 0.0) // Toned
                luminance = (1.0 + shadeFactor) * luminance;

            // A theme colour keeps its index and records the factor used, so the result stays tied
            // to the theme slot. Hue and saturation are kept as they are.
            if (color is ThemeColor)
            {
                MsoThemeColorIndex tci = (color as ThemeColor).ThemeColorIndex;
                return ThemeColor.FromHsl(color.H, color.S, luminance, tci, (float)shadeFactor);
            }
            else
            {
                return Color.FromHsl(color.H, color.S, luminance);
            }
        }

        /// <summary>
        /// Determines whether the type of the color is a user choosable theme color.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>A value indicating whether this instance is an user choosable theme color.</returns>
        public static bool IsUserChoosableColor(this Color color)
        {
            return color is ThemeColor && (color as ThemeColor).IsUserChoosableThemeColor();
        }

        /// <summary>
        /// Determines whether the specified color is a hyperlink theme color.
        /// </summary>
        /// <param name="color">The color to be inspected.</param>
        /// <returns>
        ///   <c>true</c> if the specified color is a hyperlink or followed hyperlink color; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsHyperlinkColor(this Color color)
        {
            ThemeColor tc = color as ThemeColor;
            // Only theme colours can count as hyperlink colours. A plain Color with the same RGB
            // returns false.
            return (Utils.IsNotNull(tc)
                && (tc.ThemeColorIndex == MsoThemeColorIndex.msoThemeColorHyperlink
                || tc.ThemeColorIndex == MsoThemeColorIndex.msoThemeColorFollowedHyperlink));
        }
    }
}
