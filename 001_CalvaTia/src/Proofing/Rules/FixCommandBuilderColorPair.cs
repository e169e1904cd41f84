/*
 * Builds a fix command that applies a ColorPair made of the default theme foreground and the
 * background already recorded in the warning. When IsDefault is set, the command is also marked as
 * the default task and labelled Default.
 */
namespace CalvaTia.Proofing.Rules
{
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Common.Nodes;
    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Patterns;
    using MelmeTor.Serialization.Xml;
    using CalvaTia.Common.Models;
    using CalvaTia.Proofing.Nodes;

    public class FixCommandBuilderColorPair : FixCommandBuilderColorBase
    {
        private bool isDefault;

        public FixCommandBuilderColorPair(Container container)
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
            // FixCommandBuilderColor.ColorPalette and BackgroundColor are the static methods
            // inherited from FixCommandBuilderColorBase, so any color builder resolves the same
            // values.
            var colorPair = new ColorPair(this.DefaultForeground(FixCommandBuilderColor.ColorPalette(context.Warning)), FixCommandBuilderColor.BackgroundColor(context.Warning));

            var command = context.Warning.CreateFixCommand(
                () => context.CreateFixTask(colorPair),
                CommandCaptions.Fix(),
                true,
                colorPair) as CommandTaskBase;

            // Only a true IsDefault changes the command; otherwise IsDefaultTask and ItalicText
            // stay as CreateFixCommand set them.
            if (this.IsDefault)
            {
                command.IsDefaultTask = IsDefault;
                command.ItalicText = CommandCaptions.Default();
            }

            return command;
        }
    }
}
