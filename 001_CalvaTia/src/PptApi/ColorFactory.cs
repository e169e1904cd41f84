using Microsoft.Office.Core;
using CalvaTia.PptApi.Extensions;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using MextApp = Microsoft.Office.Interop.Excel.Application;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// A factory class for colours.
    /// </summary>
    public static class ColorFactory
    {
        /// <summary>
        /// This flag is static and process-wide. It decides whether any Create overload keeps theme
        /// information or falls back to plain RGB, so it must be set before colours are read.
        /// </summary>
        private static bool supportsThemeColors;
        public static bool SupportsThemeColors
        {
            get { return supportsThemeColors; }
            set { supportsThemeColors = value; }
        }
        /// <summary>
        /// Creates a C# colour using the given colour format.
        /// </summary>
        /// <param name="colorFormat">The colour format to use.</param>
        /// <returns>A C# colour converted from Office colour.</returns>
        public static Color Create(ColorFormat colorFormat)
        {
            if (SupportsThemeColors)
            {
                // Office core ColorFormat already exposes MsoThemeColorIndex, while the PowerPoint
                // version needs a cast on the next overload.
                return ColorFactory.Create(colorFormat.RGB, colorFormat.ObjectThemeColor, colorFormat.Brightness, colorFormat.TintAndShade);
            }
            else
            {
                return ColorFactory.Create(colorFormat.RGB);
            }
        }

        /// <summary>
        /// Creates a C# colour using the given colour format.
        /// </summary>
        /// <param name="colorFormat">The colour format to use.</param>
        /// <returns>A C# colour converted from Office colour.</returns>
        public static Color Create(PowerPoint.ColorFormat colorFormat)
        {
            if (SupportsThemeColors)
            {
                return ColorFactory.Create(colorFormat.RGB, colorFormat.ObjectThemeColor, colorFormat.Brightness, colorFormat.TintAndShade);
            }
            else
            {
                return ColorFactory.Create(colorFormat.RGB);
            }
        }

        /// <summary>
        /// Creates a C# colour using the given chart colour format.
        /// </summary>
        /// <param name="colorFormat">The chart colour format to use.</param>
        /// <returns>A C# colour converted from Office colour.</returns>
        public static Color Create(PowerPoint.ChartColorFormat colorFormat)
        {
            // Chart colour formats are always converted from RGB alone, whatever
            // SupportsThemeColors says.
            return ColorFactory.Create(colorFormat.RGB);
        }

        /// <summary>
        /// Creates a C# colour using the given theme colour.
        /// </summary>
        /// <param name="themeColor">The theme colour to use.</param>
        /// <returns>A C# colour converted from Office colour.</returns>
        public static Color Create(Microsoft.Office.Core.ThemeColor themeColor)
        {
            if (SupportsThemeColors)
            {
                // Only the scheme index is kept, with brightness and tint set to 0. The theme
                // colour is taken in its base, untinted form.
                return ColorFactory.Create(themeColor.RGB, themeColor.ThemeColorSchemeIndex.ToMsoThemeColorIndex(), 0, 0);
            }
            else
            {
                return ColorFactory.Create(themeColor.RGB);
            }
        }

        /// <summary>
        /// Creates the specified RGB number.
        /// </summary>
        /// <param name="rgb">The RGB number.</param>
        /// <returns>A Color using the given RGB number.</returns>
        public static Color Create(int rgb)
        {
            return ColorFactory.Create(rgb, MsoThemeColorIndex.msoNotThemeColor, 0, 0);
        }

        public static Color Create(int rgb, string name)
        {
            return ColorFactory.Create(rgb, MsoThemeColorIndex.msoNotThemeColor, 0, 0, name);
        }

        private static Color Create(int rgb, MsoThemeColorIndex themeColor, float brightness, float tintAndShade, string name = null)
        {
            // A mixed theme index means the format covers several colours. The caller then gets
            // null instead of a colour.
            if (themeColor == MsoThemeColorIndex.msoThemeColorMixed) return null;
            // The Office RGB integer is converted to ARGB before it is stored.
            uint argb = Color.PptRgbToArgb(rgb);
            // msoNotThemeColor gives a plain Color carrying the optional name. Any other index
            // gives a ThemeColor, and the name is dropped.
            return (themeColor == MsoThemeColorIndex.msoNotThemeColor)
                ? new Color(argb,
                    name)
                : new ThemeColor(argb,
                    themeColor,
                    brightness,
                    tintAndShade);
        }
    }
}
