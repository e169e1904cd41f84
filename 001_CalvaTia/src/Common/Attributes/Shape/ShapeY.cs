/*
 * Exposes a shape's top edge as a float attribute. It uses the top of the rotated bounding box
 * when the shape is rotated. Set moves the shape vertically without resizing it, and the slide and
 * workspace tops are offered as defaults.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
	public class ShapeY : Base.BaseAttributeShapeScreenFloat {
        public ShapeY(Container container) : base(container, false) {
			AllowRotation = true;
			ValueGrouping = new DefaultAttributeValueGroupingDescending(this);
		}

		public override object Get(IShape shape) {
			if (shape.Rotation == 0.0f)
				return shape.Position.Y;

			return shape.RectWithRotation().Top;
		}

		public override void Set(IShape shape, object p) {
			if (shape.Rotation == 0.0f)
				shape.Position = new MelmeTor.Math.PointF(shape.Position.X, (float) p);
			else {
				// A rotated shape shifts by the gap between the requested and the current
				// bounding-box top. For example, a top of 25 and a request of 10 move Position.Y
				// by -15.
				var y = (float) p - (float) Get(shape);
				shape.Position = new MelmeTor.Math.PointF(shape.Position.X, shape.Position.Y + y);
			}
		}

		public override object[] GetDefaults(IShape shape) {
			var presentation = ((object) shape as TreeNode).ParentOfType<IPresentation>();
			return new RectF[] {presentation.Slidespace, presentation.Workspace}.Select(a => a.Top).Distinct().Cast<object>().ToArray();
		}
	}
}
