/*
 * Builds the swatch lists a color picker shows from a ColorPalette: scheme colors, a grid of their
 * shades, additional colors and optional chooser colors, each wrapped in a ColorPickerItem. Every
 * list is an array, so the same item instances persist between reads. This matters because
 * highlighting compares items by reference across the AllColors concatenation. Selected is raised
 * only through NotifyColorSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor;

namespace CalvaTia.Proofing.UI
{
    public class ColorPickerModel
    {
        private IEnumerable<ColorPickerItem> chooserColors;
        private IEnumerable<ColorPickerItem> schemeColors;
        private IEnumerable<ColorPickerItem> shadedColors;
        private IEnumerable<ColorPickerItem> additionalColors;

        /// <summary>
        /// Every list starts empty, so AllColors and the highlight loop work even when a palette
        /// fills none of them.
        /// </summary>
        public ColorPickerModel()
        {
            ChooserColors = Enumerable.Empty<ColorPickerItem>();
            SchemeColors = Enumerable.Empty<ColorPickerItem>();
            ShadedColors = Enumerable.Empty<ColorPickerItem>();
            AdditionalColors = Enumerable.Empty<ColorPickerItem>();
        }

        public ColorPickerModel(ColorPalette colorPalette) : this()
        {
            // Only colors flagged IsAllowedInColorPicker count. When no scheme color passes, the
            // scheme and shaded lists stay empty and the multiple check is skipped.
            var schemeColorsList = colorPalette.SchemeColors.Where(c => c.IsAllowedInColorPicker);
            if (schemeColorsList.Any())
            {
                int schemeColorsCount = schemeColorsList.Count();
                var shadedColorsList = colorPalette.ShadedColors.Where(c => c.IsAllowedInColorPicker);
                // Shaded colors must fill whole rows, one shade per scheme color. For example, 3
                // scheme colors with 7 shaded ones throws, while 0 shaded ones passes and yields
                // no shades.
                if (shadedColorsList.Count() % schemeColorsCount != 0)
                {
                    throw new ArgumentException(Localized.ProofingAndReportingApplication.ShadedColorsMustBeMultipleOfSchemeColors);
                }
                SchemeColors = CreateItemFromColors(schemeColorsList.Take(schemeColorsCount));
                if (colorPalette.EnableColorShades)
                {
                    var list = new List<ColorPickerItem>();
                    int shades = shadedColorsList.Count() / schemeColorsCount;
                    for (int shade = 0; shade < shades; shade++)
                    {
                        for (int schemeColorIndex = 0; schemeColorIndex < schemeColorsCount; schemeColorIndex++)
                        {
                            // The source groups shades per scheme color, and the output groups
                            // them per shade. With 3 scheme colors and 6 shaded entries, shades is
                            // 2 and the order is elements 0, 2, 4, then 1, 3, 5. The first row is
                            // flagged max shade and the last row min shade. With a single shade,
                            // both flags are true.
                            list.Add(new ColorPickerItem(shadedColorsList.ElementAt((schemeColorIndex * shades) + shade))
                            {
                                IsMaxShade = shade == 0,
                                IsMinShade = shade == shades - 1,
                            });
                        }
                    }
                    ShadedColors = list.ToArray();
                }
            };
            // Additional colors are set whether or not any scheme color passed the filter.
            AdditionalColors = CreateItemFromColors(colorPalette.AdditionalColors);
        }

        public ColorPickerModel(ColorPalette colorPalette, IEnumerable<Color> chooserColors) : this(colorPalette)
        {
            ChooserColors = CreateItemFromColors(chooserColors);
        }

        public void SetHighlightedColor(Color color)
        {
            // The first match in AllColors order wins: chooser, then scheme, then shaded, then
            // additional. With no match the null item clears every highlight.
            SetHighlightedItem(AllColors.FirstOrDefault(item => AreEqual(color, item.Color)));
        }

        public bool AreEqual(Color c0, Color c1)
        {
            // Two theme colors match on ThemeColorIndex alone. Any other pairing goes to
            // Utils.AreEqual.
            if (c0 is ThemeColor && c1 is ThemeColor)
            {
                return (c0 as ThemeColor).ThemeColorIndex == (c1 as ThemeColor).ThemeColorIndex;
            }
            return Utils.AreEqual(c0, c1);
        }

        public void SetHighlightedItem(ColorPickerItem item)
        {
            foreach (var colorModel in AllColors)
            {
                // Reference identity decides, not color equality, so only the exact instance
                // passed in stays highlighted.
                colorModel.IsHighlighted.Value = (object)colorModel == (object)item;
            }
        }

        public void NotifyColorSelected(Color color)
        {
            if (Utils.IsNotNull(Selected))
            {
                Selected(this, new ColorPickerSelectedEventArgs(color));
            }
        }

        public event EventHandler<ColorPickerSelectedEventArgs> Selected;

        private static IEnumerable<ColorPickerItem> CreateItemFromColors(IEnumerable<Color> chooserColors)
        {
            // ToArray fixes the item instances. A lazy Select would create new items on each
            // enumeration, and identity-based highlighting would never find them. Each standalone
            // color is both the min and the max shade of its one-shade range.
            return chooserColors.Select(c => new ColorPickerItem(c) { IsMinShade = true, IsMaxShade = true }).ToArray();
        }

        public IEnumerable<ColorPickerItem> ChooserColors
        {
            get { return chooserColors; }
            set { chooserColors = value; }
        }

        public IEnumerable<ColorPickerItem> SchemeColors
        {
            get { return schemeColors; }
            set { schemeColors = value; }
        }

        public IEnumerable<ColorPickerItem> ShadedColors
        {
            get { return shadedColors; }
            set { shadedColors = value; }
        }

        public IEnumerable<ColorPickerItem> AdditionalColors
        {
            get { return additionalColors; }
            set { additionalColors = value; }
        }

        public IEnumerable<ColorPickerItem> AllColors
        {
            // The concatenation is rebuilt on every read, and its order sets which item
            // SetHighlightedColor finds first.
            get { return ChooserColors.Concat(SchemeColors).Concat(ShadedColors).Concat(AdditionalColors); }
        }
    }
}
