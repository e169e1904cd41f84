/*
 * Builds per-design colour palettes for a PowerPoint presentation from its theme. The custom
 * colour names come from the app preferences once, at construction, falling back to 16 generated
 * names. CreateColorPalettes gives each design its master's theme colours in user order, a shaded
 * variant of each, and one shared list of custom colours read from the presentation's slide
 * master. When ColorFactory supports theme colours, the first scheme entries are reconciled with
 * the master's legacy RGB colour scheme.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Preferences;
using MelmeTor.Extensions;
using MelmeTor.Model;
using Point = System.Windows.Point;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Common.Models
{
    public class ColorPaletteFactory : ModelBase
    {
        /// <summary>
        /// Backing store for CustomColorNames; the constructor fills it, and a later assignment
        /// changes which names ExtractCustomColorRGBs looks up.
        /// </summary>
        IEnumerable<string> customColorNames;

        public ColorPaletteFactory(Container container) : base(container)
        {
            CustomColorNames = QueryCustomColorNames();
        }

        public IEnumerable<string> CustomColorNames
        {
            get { return customColorNames; }
            set { customColorNames = value; }
        }

        /// <summary>
        /// Preference key whose string array lists the custom colour names to read from the theme.
        /// </summary>
        public static readonly string PREFERENCE_CUSTOM_COLORS_NAMES = "custom_colors_names";

        /// <summary>
        /// An empty stored array falls back to "accent_1" … "accent_16", so this never yields an
        /// empty name list.
        /// </summary>
        IEnumerable<string> QueryCustomColorNames()
        {
            var names = Container.ComponentByType<AppPreferences>().Get(PREFERENCE_CUSTOM_COLORS_NAMES, new string[0]);

            return names.Count() > 0
                           ? (IEnumerable<String>)names
                           : Enumerable.Range(1, 16).Select(i => String.Format("accent_{0}", i));
        }

        /// <summary>
        /// Yields one palette per design, keyed by design name; every palette gets the same
        /// custom-colour sequence, taken from the presentation's slide master, not the design's own
        /// master.
        /// </summary>
        public virtual Dictionary<string, ColorPalette> CreateColorPalettes(Presentation presentation)
        {
            var customColors = QueryCustomColors(presentation);
            return presentation.Designs.ToEnumerable<Design>(false).ToDictionarySafe(
                d => d.Name, d => new ColorPalette
                                          {
                                              CustomColors = customColors,
                                              SchemeColors = CreateSchemeColors(d.SlideMaster),
                                              ShadedColors = CreateShadedColors(CreateSchemeColors(d.SlideMaster)),
                                          }
                );
        }

        /// <summary>
        /// The sequences returned here are lazy LINQ queries, so the theme is read each time a
        /// caller enumerates them, not when this method returns.
        /// </summary>
        public IEnumerable<Color> CreateSchemeColors(Master master)
        {
            // Every value of the index enum is read, then reordered so Light1, Dark1, Light2,
            // Dark2 come first.
            var orderedIndicies = Enum.GetValues(typeof (MsoThemeColorSchemeIndex)).Cast<MsoThemeColorSchemeIndex>()
                .ToUserOrder();
            var colors = orderedIndicies
                .Select(i => master.Theme.ThemeColorScheme.Colors(i))
                .Select(ColorFactory.Create);
            return ColorFactory.SupportsThemeColors
                       ? PairThemeColorsWithRgbs(colors, master.ColorScheme)
                       : colors;
        }

        public IEnumerable<Color> CreateShadedColors(IEnumerable<Color> colors)
        {
            // Output is grouped by base colour: all shades of the first colour, then all shades of
            // the second, in input order.
            return colors.SelectMany(color => ColorExtensions.ColorSchemeShadeFactors(color)
                                                  .Select(factor => color.ShadedColor(factor)));
        }

        public IEnumerable<Color> QueryCustomColors(Presentation presentation)
        {
            return ExtractCustomColorRGBs(presentation.SlideMaster.Theme.ThemeColorScheme).Select(
                e => ColorFactory.Create(e.Value, e.Key));
        }

        /// <summary>
        /// Each pair holds a custom colour name and the integer colour the theme gives for it.
        /// </summary>
        public IEnumerable<KeyValuePair<string, int>> ExtractCustomColorRGBs(ThemeColorScheme theme)
        {
            var result = new List<KeyValuePair<string, int>>();
            // The try wraps the whole loop, so the first name the theme cannot resolve ends the
            // lookup: earlier names are kept, that name and every later one are dropped.
            try
            {
                foreach (var name in CustomColorNames)
                {
                    result.Add(new KeyValuePair<string, int>(name, theme.GetCustomColor(name)));
                }
            }
            catch
            {
                // Just catch and ignore it.
            }
            return result;
        }

        /// <summary>
        /// Cast throws on enumeration if any colour is not a ThemeColor. Only the first four legacy
        /// scheme RGBs are offered; in user order the theme colours at the front are Light1, Dark1,
        /// Light2 and Dark2. A non-null scheme colour whose RGB differs from the theme colour
        /// replaces its RGB, keeping the theme index, brightness and tint. Otherwise the theme
        /// colour is kept unchanged.
        /// </summary>
        IEnumerable<Color> PairThemeColorsWithRgbs(IEnumerable<Color> colors, ColorScheme colorScheme)
        {
            return colors.Cast<ThemeColor>().PairToLonger(colorScheme.ToEnumerable<RGBColor>(false).Take(4),
                                         (themeColor, rgbColor) => !rgbColor.IsNull() &&
                                                                   themeColor.ToPptRgb() != rgbColor.RGB
                                                                       ? new ThemeColor(
                                                                             Color.PptRgbToArgb(rgbColor.RGB),
                                                                             themeColor.ThemeColorIndex,
                                                                             themeColor.Brightness,
                                                                             themeColor.TintAndShade)
                                                                       : themeColor);
        }
    }
}
