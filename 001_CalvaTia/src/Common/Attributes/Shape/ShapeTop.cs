/*
 * Exposes a shape's vertical position as a screen float attribute. Setting it moves the shape and,
 * when the height exceeds the alignment line threshold, shrinks the height by the distance moved
 * so that the bottom edge stays where it was.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using Math = MelmeTor.Math;
using MelmeTor.Application.Localization;

namespace CalvaTia.Common.Attributes.Shape
{
	/// <summary>
	/// Shape offset from top screen.
	/// </summary>
	public class ShapeTop : BaseAttributeShapeScreenFloat
	{
		#region Constructors

		public ShapeTop(MelmeTor.Model.Container container)
			: base(container, false)
		{
			GroupDescriptionConverter = new ConverterGroupNodeWithDescription(new LocalizedText("ShapeTop"));
		}

		#endregion Constructors

		#region BaseAttributeShape

		public override object Get(IShape shape)
		{
			return shape.Position.Y;
		}

		public override void Set(IShape shape, object p)
		{
			// Delta must be read before the position changes, since Get returns the current Y.
			// Example, with a height above the threshold: top 100 and height 50, moved to 120,
			// gives delta 20 and height 30. Moved to 160 instead, delta 60 exceeds 50, so the
			// height becomes 0. Moving up gives a negative delta, so the height grows.
			var delta = (float)p - (float)Get(shape);
			shape.Position = new Math.PointF(shape.Position.X, (float)p);
			// Shapes whose absolute height is at or below the threshold only move.
			if (System.Math.Abs(shape.Size.Y) > AlignmentConsts.MAX_LINE_DIMENSION)
			{
				if (shape.Size.Y >= delta)
				{
					shape.Size = new Math.PointF(shape.Size.X, shape.Size.Y - delta);
				}
				else
				{
					shape.Size = new Math.PointF(shape.Size.X, 0);
				}
			}
		}
		#endregion BaseAttributeShape
	}
}
