/*
 * Builds a color-picker fix command for a ColorPair. The default action applies the default theme
 * foreground over the warning's background. A picked color is paired with that background before
 * the fix task is made.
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

    public class FixCommandBuilderColorPairColorPicker : FixCommandBuilderColorBase
    {
        public FixCommandBuilderColorPairColorPicker(Container container)
            : base(container)
        {
        }

        protected override CommandBase Command(Context context)
        {
            var colorPalette = FixCommandBuilderColorPairColorPicker.ColorPalette(context.Warning);
            // The pair is built once here and captured by the default action lambda.
            var colorPair = new ColorPair(this.DefaultForeground(colorPalette), FixCommandBuilderColorPairColorPicker.BackgroundColor(context.Warning));

            // In the picker callback, BackgroundColor is read from the warning again each time a
            // color is chosen, so the pair always keeps the warning's recorded background.
            var command = context.Warning.CreateFixCommandColorPicker(
                () => context.CreateFixTask(colorPair),
                CommandCaptions.Fix(),
                colorPalette,
                this.DefaultForeground(colorPalette),
                color => context.CreateFixTask(new ColorPair(color, BackgroundColor(context.Warning)))) as CommandTaskBase;

            return command;
        }
    }
}
