/*
 * Orders palettes as a shared singleton comparer: custom palettes come before the other palette
 * types that are neither custom nor standard theme. Every other pair, including any involving a
 * standard-theme palette, is left to the default palette comparer.
 */
using System.Collections.Generic;
using CalvaTia.Colors.Comparer;
using CalvaTia.Colors.Models;
using MelmeTor.Patterns;

namespace CalvaTia.Configuration.CYREFEN.Comparer
{
    public class PaletteSortingComparerBRASAFEN : Singleton<PaletteSortingComparerBRASAFEN>, IComparer<Palette>
    {
        #region IComparer<Palette> Members

        public int Compare(Palette x, Palette y)
        {
            // Any other non-standard-theme palette sorts after a custom palette; all other pairs fall
            // back to the default ordering.
            if (x.PaletteType != PaletteType.StandardTheme && x.PaletteType != PaletteType.Custom && y.PaletteType == PaletteType.Custom)
            {
                return 1;
            }

            // Mirror of the rule above, so the ordering stays consistent when the arguments are
            // swapped.
            if (x.PaletteType == PaletteType.Custom && y.PaletteType != PaletteType.StandardTheme && y.PaletteType != PaletteType.Custom)
            {
                return -1;
            }

            return PaletteSortingComparerDefault.Instance.Compare(x, y);
        }

        #endregion
    }
}
