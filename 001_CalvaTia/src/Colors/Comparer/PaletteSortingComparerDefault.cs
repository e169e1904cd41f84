/*
 * Singleton comparer that orders palettes only by their PaletteType, using that type's CompareTo,
 * so palettes sharing a type compare as equal.
 */
using System.Collections.Generic;
using CalvaTia.Colors.Models;
using MelmeTor.Patterns;

namespace CalvaTia.Colors.Comparer
{
    public class PaletteSortingComparerDefault : Singleton<PaletteSortingComparerDefault>, IComparer<Palette>
    {
        public int Compare(Palette x, Palette y)
        {
            return x.PaletteType.CompareTo(y.PaletteType);
        }
    }
}
