/*
 * Gives a PaletteGroup the IComparer<Palette> passed to the constructor as its
 * PaletteSortingComparer when configured; unconfiguring leaves that comparer in place, and a null
 * comparer is assigned as it is.
 */
using System.Collections.Generic;

using CalvaTia.Colors.Models;

using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    public class SetPalettesSortingComparer : BaseConfigurator<PaletteGroup>
    {
        private IComparer<Palette> _sortingComparer;

        public SetPalettesSortingComparer(IComparer<Palette> comparer)
        {
            SortingComparer = comparer;
        }

        protected override void ConfigureImpl(Container container, PaletteGroup target)
        {
            // Replaces any comparer the group already had.
            target.PaletteSortingComparer = SortingComparer;
        }

        protected override void UnconfigureImpl(Container container)
        {
            //Not needed.
        }

        public IComparer<Palette> SortingComparer
        {
            get { return _sortingComparer; }
            set { _sortingComparer = value; }
        }
    }
}
