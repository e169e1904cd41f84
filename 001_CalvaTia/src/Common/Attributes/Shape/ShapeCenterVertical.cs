/*
 * Treats a shape's vertical centre, Position.Y plus half of Size.Y, as a float attribute with
 * rotation allowed. Set moves the shape without resizing it. The defaults are the vertical centres
 * of the presentation's slide space and workspace.
 */
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
    public class ShapeCenterVertical : BaseAttributeShapeScreenFloat {
        public ShapeCenterVertical(Container container) : base(container, false) {
            AllowRotation = true;
        }

        public override object Get(IShape shape) {
            return shape.Position.Y + shape.Size.Y*0.5f;
        }

        public override void Set(IShape item, object p) {
            var top =(float) p;
            // Example: with Size.Y 30, setting a centre of 60 puts Position.Y at 45, and X is
            // unchanged.
            item.Position = new PointF(item.Position.X, top - 0.5f*item.Size.Y);
        }

        public override object[] GetDefaults(IShape shape) {
            var presentation =(shape as TreeNode).ParentOfType<IPresentation>();
            // Distinct drops the repeat when both areas share a centre, so this gives one or two
            // defaults.
            return
                new[] {presentation.Slidespace, presentation.Workspace}.Select(a => a.VerticalCenter()).Distinct().Cast<object>()
                    .ToArray
                    ();
        }
    }
}
