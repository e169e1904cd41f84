/*
 * Passes a TextRunBullet to the paragraph-level base, which turns it into a shape attribute.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.TextRun;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeBullets : BaseAttributeShapeParagraph {
        public ShapeBullets(Container container) : base(container, new TextRunBullet(container)) {}
    }
}
