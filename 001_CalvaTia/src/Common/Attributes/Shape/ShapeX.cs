/*
 * Exposes a shape's left edge as a float attribute. It uses the left edge of the rotated bounding
 * box when the shape is rotated. Set moves the shape horizontally and keeps its size, and
 * GetDefaults offers the slide and workspace left edges.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
	public class ShapeX : Base.BaseAttributeShapeScreenFloat {
        public ShapeX(Container container) : base(container, false) {
			AllowRotation = true;
			ValueGrouping = new DefaultAttributeValueGroupingDescending(this);
		}

		public override object Get(IShape shape) {
			if (shape.Rotation == 0.0f)
				return shape.Position.X;

			return shape.RectWithRotation().Left;
		}

		public override void Set(IShape shape, object p) {
			if (shape.Rotation == 0.0f)
				shape.Position = new MelmeTor.Math.PointF((float) p, shape.Position.Y);
			else {
				// A rotated shape shifts by the gap between the requested and the current
				// bounding-box left. For example, a bounding left of 40 and a request of 50 move
				// Position.X by +10.
				var x = (float) p - (float) Get(shape);
				shape.Position = new MelmeTor.Math.PointF(shape.Position.X + x, shape.Position.Y);
			}
		}

		public override object[] GetDefaults(IShape shape) {
			var presentation = ((object) shape as TreeNode).ParentOfType<IPresentation>();
			return new RectF[] {presentation.Slidespace, presentation.Workspace}.Select(a => a.Left).Distinct().Cast<object>().ToArray();
		}
	}
}
