/*
 * Exposes text indents at shape level by wrapping a TextRunIndents, built on the same container,
 * in the paragraph base class.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.TextRun;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeIndents : BaseAttributeShapeParagraph
  {
    public ShapeIndents(Container container)
      : base(container, new TextRunIndents(container))
    {
    }
  }
}
