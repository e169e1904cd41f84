/*
 * Hands three colour sequences, scheme, additional and shaded, to a ColorPalette when configured.
 * The constructor fills the three public properties, and ConfigureImpl assigns each one to the
 * matching palette property; UnconfigureImpl changes nothing, so the palette keeps these colours
 * after unconfiguring.
 */
using System.Collections.Generic;

using CalvaTia.Common.Models;

using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    public class SetPaletteColors : BaseConfigurator<ColorPalette>
    {
        private IEnumerable<Color> _schemeColors;
        private IEnumerable<Color> _additionalColors;
        private IEnumerable<Color> _shadedColors;

        public SetPaletteColors(IEnumerable<Color> schemeColors, IEnumerable<Color> additionalColors, IEnumerable<Color> shadedColors)
        {
            SchemeColors = schemeColors;
            AdditionalColors = additionalColors;
            ShadedColors = shadedColors;
        }

        /// <summary>
        /// Each palette property gets whatever the matching property holds at this moment, so
        /// values changed through the setters after construction but before configuring are the
        /// ones applied.
        /// </summary>
        protected override void ConfigureImpl(Container container, ColorPalette target)
        {
            target.SchemeColors = SchemeColors;
            target.ShadedColors = ShadedColors;
            target.AdditionalColors = AdditionalColors;
        }

        protected override void UnconfigureImpl(Container container)
        {
            //Don't need to do anything.
        }

        public IEnumerable<Color> SchemeColors
        {
            get { return _schemeColors; }
            set { _schemeColors = value; }
        }

        public IEnumerable<Color> AdditionalColors
        {
            get { return _additionalColors; }
            set { _additionalColors = value; }
        }

        public IEnumerable<Color> ShadedColors
        {
            get { return _shadedColors; }
            set { _shadedColors = value; }
        }
    }
}
