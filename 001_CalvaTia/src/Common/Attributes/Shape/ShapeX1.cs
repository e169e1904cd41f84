/*
 * Exposes a shape's right edge as a float attribute. Setting it moves the shape horizontally
 * without resizing it, and the slide and workspace right edges are offered as defaults.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
	public class ShapeX1 : Base.BaseAttributeShapeScreenFloat {
		public ShapeX1(Container container) : base(container, false) {
			AllowRotation = true;
			ValueGrouping = new DefaultAttributeValueGroupingAscending(this);
		}

		public override object Get(IShape shape) {
			if (shape.Rotation == 0.0f)
				return shape.Position.X + shape.Size.X;

			return shape.RectWithRotation().Right;
		}

		public override void Set(IShape shape, object p) {
			// Because the width stays the same, shifting Position.X by the delta puts the right
			// edge at p. This holds for both rotated and unrotated shapes.
			var x = (float) p - (float) Get(shape);
			shape.Position = new MelmeTor.Math.PointF(shape.Position.X + x, shape.Position.Y);
		}

		public override object[] GetDefaults(IShape shape) {
			var presentation = ((object) shape as TreeNode).ParentOfType<IPresentation>();
			return new RectF[] {presentation.Slidespace, presentation.Workspace}.Select(a => a.Right).Distinct().Cast<object>().ToArray();
		}
	}
}
