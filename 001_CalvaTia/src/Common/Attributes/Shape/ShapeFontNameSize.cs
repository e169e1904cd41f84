/*
 * Exposes a shape's first font format, name and size together, as one FontFormat value. It applies
 * only to shapes that have a text frame with font formats and every TextFull feature bit set. Set
 * hands the value to SetFontNameAndSize with a null range.
 */
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeFontNameSize : BaseAttributeShape
  {
    public ShapeFontNameSize(Container container)
      : base(container, typeof(FontFormat), false)
    {
    }

    public override bool Has(IShape shape)
    {
      return base.Has(shape) && shape.HasTextFrame && (shape.Features & ShapeFeatures.TextFull) == ShapeFeatures.TextFull && shape.TextFrame.FontFormats.Any();
    }

    public override object Get(IShape shape)
    {
      return shape.TextFrame.FontFormats.First();
    }

    public override void Set(IShape shape, object p)
    {
      shape.TextFrame.SetFontNameAndSize(null, p as FontFormat);
    }
  }
}
