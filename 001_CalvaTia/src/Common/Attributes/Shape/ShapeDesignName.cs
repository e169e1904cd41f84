/*
 * Exposes the shape's design name as a string attribute. Has reports it for every shape without
 * the base check, and Get reads DesignName directly.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeDesignName : BaseAttributeShape {
        public ShapeDesignName(Container container) : base(container, typeof (string), true) {}
        public override bool Has(IShape shape) { return true; }
        public override object Get(IShape shape) { return shape.DesignName; }
    }
}
