/*
 * Treats a shape's horizontal centre, Position.X plus half of Size.X, as a float attribute with
 * rotation allowed. Set moves the shape without resizing it. The defaults are the horizontal
 * centres of the presentation's slide space and workspace.
 */
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeCenterHorizontal : BaseAttributeShapeScreenFloat {
        public ShapeCenterHorizontal(Container container) : base(container, false) {
            AllowRotation = true;
        }

        public override object Get(IShape shape) {
            return shape.Position.X + shape.Size.X * 0.5f;
        }

        public override void Set(IShape item, object p) {
            var left = (float) p;
            // Example: with Size.X 40, setting a centre of 100 puts Position.X at 80, and Y is
            // unchanged.
            item.Position = new PointF(left - 0.5f*item.Size.X, item.Position.Y);
        }

        public override object[] GetDefaults(IShape shape) {
            var presentation = (shape as TreeNode).ParentOfType<IPresentation>();
            // Distinct drops the repeat when both areas share a centre, so this gives one or two
            // defaults.
            return
                new[] {presentation.Slidespace, presentation.Workspace}.Select(a => a.HorizontalCenter()).Distinct().
                    Cast<object>().ToArray();
        }
    }
}
