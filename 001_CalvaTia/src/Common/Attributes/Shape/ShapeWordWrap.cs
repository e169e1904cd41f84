/*
 * Exposes the word-wrap flag of a shape's text frame as a boolean attribute. It applies only to
 * shapes with a writable text frame whose parent type supports wrapping.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
	public class ShapeWordWrap : Base.BaseAttributeShape
    {
        public ShapeWordWrap(Container container) : base(container, typeof(bool), false) {
            ValueToVisualConverter = new ConverterLambda(a => (bool) a ? w.axo(1580173619) : w.axo(1580173608));
        }

		public override bool Has(IShape item) {
			return base.Has(item) && item.HasTextFrame && !item.TextFrame.IsReadOnly && item.ParentType.SupportsWordWrap();
		}

		public override object Get(IShape shape) {
			return shape.TextFrame.WordWrap;
		}

		public override void Set(IShape shape, object p) {
			// A PlaceholderValue copies the wrap setting from the shape's placeholder instead of
			// being cast to bool.
			shape.TextFrame.WordWrap = p is PlaceholderValue ? shape.Placeholder.TextFrame.WordWrap : (bool) p;
		}
	}
}
