/*
 * All palettes for one shape color property (font, outline or fill) and the checked state of their
 * color commands. The full constructor builds one Default palette with a single command and one
 * command per color for the Theme, Shades and Custom palettes, each created through the factory
 * from the command type. The palettes are then sorted with the given comparer. UpdateIsChecked
 * marks commands whose color matches the shape's current value, and callers clear old marks first
 * with ResetIsChecked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Colors.Models
{
    public class Palettes : ModelBase
    {
        public Palettes() : this(Container.CreateTestContainer(), typeof(Commands.CommandColorFill)) { }
        
        public Palettes(Container container, Type type) : base(container)
        {
            // The icon name is the type name without its prefix, for example CommandColorOutline
            // becomes "Outline".
            Icon = type.Name.StripBegin("CommandColor");
            AllColors = new ObservableCollection<Palette>();
        }

        public Palettes(Container container, Type type, BaseAttributeShapeColor attribute, IEnumerable<Color> themeColors, IEnumerable<Color> shadedColors, IEnumerable<Color> additionalColors, IComparer<Palette> comparer) : this(container, type)
        {
            Attribute = attribute;
            // The Default palette's command is created from the container alone, without a color.
            // The other commands get the container and one color each.
            AllColors = new ObservableCollection<Palette>(new Palette[] {new Palette(new[] {Container.Factory.CreateByType(type, Container) as Commands.CommandColorBase}, PaletteType.Default),
                                                                new Palette(themeColors.Select(color => (Commands.CommandColorBase)Container.Factory.CreateByType(type, Container, color)), PaletteType.Theme),
                                                                new Palette(shadedColors.Select(color => (Commands.CommandColorBase)Container.Factory.CreateByType(type, Container, color)), PaletteType.Shades),
                                                                new Palette(additionalColors.Select(color => (Commands.CommandColorBase)Container.Factory.CreateByType(type, Container, color)), PaletteType.Custom) 
                                                               }.OrderBy(o => o, comparer));
        }

        public virtual void ResetIsChecked()
        {
            foreach (var color in AllColors.SelectMany(o => o.Commands))
            {
                color.NotifySelectedColorChanged(false);
            }
        }

        public string Icon {get; set;}

        public BaseAttributeShapeColor Attribute { get; set; }

        public virtual void UpdateIsChecked(IShape shape)
        {
            // Nothing is marked when Attribute is null, as with the two-argument constructor, or
            // when the shape lacks the attribute.
            if (Attribute.IsNotNull() && Attribute.Has(shape))
            {
                var color = (Color)Attribute.Get(shape);
                // Every command with an equal color is marked, so a color appearing in several
                // palettes is checked in each of them. Non-matching commands are not unchecked
                // here.
                foreach (var commandColorBase in AllColors.SelectMany(o => o.Commands).Where(commandColorBase => Equals(commandColorBase.Color, color)))
                {
                    commandColorBase.NotifySelectedColorChanged(true);
                }
            }
        }

        public ObservableCollection<Palette> AllColors { get; set; }

        public override void NotifySelfChanged()
        {
            base.NotifySelfChanged();
            // Raises a change for IsChecked so that bindings re-read the checked state.
            InternalNotifyPropertyChanged("IsChecked");
        }
    }
}
