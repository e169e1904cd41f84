/*
 * Named group of color commands together with a PaletteType, which is used to sort the groups.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MelmeTor.Application.Localization;
using CalvaTia.Colors.Commands;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Colors.Models
{
    public class Palette : ModelBase
    {
        public ObservableCollection<CommandColorBase> Commands { get; set; }

        public PaletteType PaletteType { get; set; }

        /// <summary>
        /// Leaves Commands null.
        /// </summary>
        public Palette() { }

        public Palette(IEnumerable<CommandColorBase> commands, PaletteType type)
        {
            Commands = new ObservableCollection<CommandColorBase>(commands);
            PaletteType = type;
        }
    }
}
