/*
 * Makes selected straight lines horizontal: the line's length goes into the shape width and its
 * height becomes zero.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Common.Attributes.Shape;

namespace CalvaTia.Productivity.Commands
{
	public class CommandLineToHorizontal : CommandLineToOrientationBase
	{
        public CommandLineToHorizontal(Container container) : base(container, CommandBaseExtensions.IconId<CommandLineToHorizontal>())
		{
			AttributeLength = new ShapeWidth(container);
			AttributeZeroLength = new ShapeHeight(container);
		}
	}
}
