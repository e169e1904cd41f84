/*
 * Builds a fix command that offers a color picker. The plain fix applies the default theme
 * foreground. A color chosen in the picker is passed straight to the same fix task factory.
 */
namespace CalvaTia.Proofing.Rules
{
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Common.Models;
    using CalvaTia.Common.Nodes;
    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Serialization.Xml;
    using CalvaTia.Proofing.Nodes;

    public class FixCommandBuilderColorColorPicker : FixCommandBuilderColorBase
    {
        public FixCommandBuilderColorColorPicker(Container container)
            : base(container)
        {
        }

        protected override CommandBase Command(Context context)
        {
            var colorPalette = FixCommandBuilderColorColorPicker.ColorPalette(context.Warning);
            // Captured by the default action lambda, so that action always applies the color
            // worked out here.
            Color foreground = this.DefaultForeground(colorPalette);
            // DefaultForeground is evaluated again with the same palette and passed along with the
            // palette. The picker callback hands the chosen color to CreateFixTask as it is.
            var command = context.Warning.CreateFixCommandColorPicker(
                () => context.CreateFixTask(foreground),
                CommandCaptions.Fix(),
                colorPalette,
                this.DefaultForeground(colorPalette),
                color => context.CreateFixTask(color)) as CommandTaskBase;

            return command;
        }
    }
}
