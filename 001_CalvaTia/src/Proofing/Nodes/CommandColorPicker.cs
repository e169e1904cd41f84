using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// Offers the colours of a palette, with the chooser's colours first; executing it with a
    /// colour (or without one, with the selected colour) hands that colour to the callback.
    /// </summary>
    public class CommandColorPicker : CommandCustomBase
    {
        public CommandColorPicker(Container container, ColorPalette colorPalette, IEnumerable<Color> chooserColors, Color defaultColor, Action<Color> onSelected)
            : base(container, CommandCaptions.Fix(), IconId.Empty)
        {
            ColorPalette = colorPalette;
            ChooserColors = chooserColors.ToArray();
            SelectedColor = new DocObj<Color>(container, defaultColor);
            OnSelected = onSelected;
        }

        public ColorPalette ColorPalette { get; private set; }

        public IEnumerable<Color> ChooserColors { get; private set; }

        public DocObj<Color> SelectedColor { get; private set; }

        public Action<Color> OnSelected { get; private set; }

        protected override void ExecuteCore(object value)
        {
            var color = value as Color ?? SelectedColor.Value;
            SelectedColor.Value = color;
            if (OnSelected != null && color != null)
                OnSelected(color);
        }
    }
}
