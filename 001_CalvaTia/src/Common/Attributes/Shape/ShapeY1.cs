/*
 * Exposes a shape's bottom edge as a float attribute. Setting it moves the shape vertically and
 * keeps its height, and the slide and workspace bottoms are offered as defaults.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
	public class ShapeY1 : Base.BaseAttributeShapeScreenFloat {
		public ShapeY1(Container container) : base(container, false) {
			AllowRotation = true;
			ValueGrouping = new DefaultAttributeValueGroupingAscending(this);
		}

		public override object Get(IShape shape) {
			if (shape.Rotation == 0.0f)
				return shape.Position.Y + shape.Size.Y;

			return shape.RectWithRotation().Bottom;
		}

		public override void Set(IShape shape, object p) {
			// Because the height stays the same, shifting Position.Y by the delta puts the bottom
			// edge at p, whether or not the shape is rotated.
			var y = (float) p - (float) Get(shape);
			shape.Position = new MelmeTor.Math.PointF(shape.Position.X, shape.Position.Y + y);
		}

		public override object[] GetDefaults(IShape shape) {
			var presentation = ((object) shape as TreeNode).ParentOfType<IPresentation>();
			return new RectF[] {presentation.Slidespace, presentation.Workspace}.Select(a => a.Bottom).Distinct().Cast<object>().ToArray();
		}
	}
}
