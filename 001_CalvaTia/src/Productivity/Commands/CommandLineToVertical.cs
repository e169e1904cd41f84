/*
 * Makes selected straight lines vertical: the length goes into the height, the width becomes zero,
 * and flipped lines keep their bottom edge.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Common.Attributes.Shape;

namespace CalvaTia.Productivity.Commands
{
	public class CommandLineToVertical : CommandLineToOrientationBase
	{
        public CommandLineToVertical(Container container) : base(container, CommandBaseExtensions.IconId<CommandLineToVertical>())
		{
			AttributeLength = new ShapeHeight(Container);
			AttributeZeroLength = new ShapeWidth(Container);
		}

		/// <summary>
		/// Example: top 100, height 40 and length 50 give 100 + 40 - 50 = 90, so the new line ends
		/// at 140, the old bottom edge.
		/// </summary>
		public override float AdjustTop(float top, float height, float length)
		{
			return top + height - length;
		}
	}
}
