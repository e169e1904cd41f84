/*
 * Builds one preset fix command that applies the theme color chosen by DefaultThemeColor. The
 * color is resolved against the palette of the design used by the warning's first shape.
 */
namespace CalvaTia.Proofing.Rules
{
    using CalvaTia.Common.Attributes;
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Common.Models;
    using CalvaTia.Common.Nodes;
    using CalvaTia.PptApi.Extensions;
    using CalvaTia.Proofing.Nodes;
    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Patterns;
    using MelmeTor.Serialization.Xml;

    public class FixCommandBuilderColor : FixCommandBuilderColorBase
    {
        private bool isDefault;

        public FixCommandBuilderColor(Container container)
            : base(container)
        {
        }

        [SerializeAttribute]
        public bool IsDefault
        {
            get
            {
                return isDefault;
            }

            set
            {
                isDefault = value;
            }
        }

        protected override CommandBase Command(Context context)
        {
            var colorPalette = FixCommandBuilderColor.ColorPalette(context.Warning);
            // The color is worked out once, and the lambda below captures it, so a task created
            // later still applies this same color.
            Color foreground = this.DefaultForeground(colorPalette);

            // A factory is passed instead of a task, so the fix task is only made when the command
            // invokes it. The result is cast to CommandWarningFix to label the command in italics
            // as a preset.
            var command = context.Warning.CreateFixCommand(
                () => context.CreateFixTask(foreground),
                CommandCaptions.Fix(),
                true,
                foreground) as CommandTaskBase;

            (command as CommandWarningFix).ItalicText = CommandCaptions.Preset();
            return command;
        }
    }
}
