using CalvaTia.Colors.Commands;
using MelmeTor.Model;
using Color = CalvaTia.Common.Models.Color;

namespace CalvaTia.Configuration.Commands
{
    /// <summary>
    /// One colour of a configured colour gallery: ApplyColor is the colour it applies. Cast to
    /// CommandColorBase it becomes the palette command that fills the selected shapes with it.
    /// </summary>
    public class CommandColor
    {
        private readonly Container container;

        public CommandColor(Container container)
        {
            this.container = container;
        }

        public Color ApplyColor { get; set; }

        public static explicit operator CommandColorBase(CommandColor command)
        {
            return new CommandColorFill(command.container, command.ApplyColor);
        }
    }
}
