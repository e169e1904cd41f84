/*
 * Exposes a shape's stacking position as an integer attribute that every shape has. Set casts the
 * value to int and assigns it directly.
 */
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
	public class ShapeZOrder : Base.BaseAttributeShape {
        public ShapeZOrder(Container container) : base(container, typeof(int), false) {}
		public override bool Has(IShape shape) {
			return true;
		}

		public override object Get(IShape shape) {
			return shape.ZOrder;
		}

		public override void Set(IShape shape, object value) {
			shape.ZOrder = (int) value;
		}
	}
}
