using System;

namespace CalvaTia.Common.Models
{
    public static class ColorShadeExtensions
    {
        /// <summary>
        /// The colour made lighter (factor above 0: that share of the way to white) or darker
        /// (factor below 0: that share of the way to black), as Office builds the shades of a
        /// scheme colour. Hue, saturation and alpha are kept.
        /// </summary>
        public static Color Shade(this Color color, double factor)
        {
            var l = factor >= 0 ? color.L + (1 - color.L) * factor : color.L * (1 + factor);
            l = Math.Max(0, Math.Min(1, l));
            var rgb = Color.FromHsl(color.H, color.S, l).ARGB & 0x00FFFFFFu;
            return new Color((color.ARGB & 0xFF000000u) | rgb);
        }
    }
}
