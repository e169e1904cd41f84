/*
 * Exposes a shape's paragraph line spacing by wrapping TextRunLineSpacing in the paragraph-level
 * shape attribute base.
 */
using CalvaTia.Common.Attributes.TextRun;
using CalvaTia.Common.Attributes.Base;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
    public class ShapeLineSpacings : BaseAttributeShapeParagraph
    {
        public ShapeLineSpacings(Container container) : base(container, new TextRunLineSpacing(container))
        {
        }
    }
}
