using CalvaTia.Colors.Commands;
using MelmeTor.Model;
using Color = CalvaTia.Common.Models.Color;

namespace CalvaTia.Configuration.Commands
{
    /// <summary>
    /// One colour of a configured colour gallery: ApplyColor is the colour it applies. Cast to
    /// CommandColorBase it becomes the palette command of the gallery's CommandType (fill, font or
    /// outline) that applies it to the selected shapes.
    /// </summary>
    public class CommandColor
    {
        private readonly Container container;

        public CommandColor(Container container)
        {
            this.container = container;
        }

        public Color ApplyColor { get; set; }

        public string CommandType { get; set; }

        public static explicit operator CommandColorBase(CommandColor command)
        {
            var type = MelmeTor.Patterns.Singleton<MelmeTor.Serialization.Xml.ClassLoader>.Instance.TypeByString(command.CommandType);
            return (CommandColorBase)command.container.Factory.CreateByType(type, command.container, command.ApplyColor);
        }
    }
}
