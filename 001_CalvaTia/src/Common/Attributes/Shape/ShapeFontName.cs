/*
 * Exposes the name of a shape's first font format as a string. It applies only to shapes that have
 * a text frame with font formats and every TextFull feature bit set. Set passes a null range to
 * SetFontName.
 */
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeFontName : BaseAttributeShape
  {
    public ShapeFontName(Container container)
      : base(container, typeof(string), false)
    {
    }

    public override bool Has(IShape shape)
    {
      return base.Has(shape) && shape.HasTextFrame && (shape.Features & ShapeFeatures.TextFull) == ShapeFeatures.TextFull && shape.TextFrame.FontFormats.Any();
    }

    public override object Get(IShape shape)
    {
      return shape.TextFrame.FontFormats.First().Name;
    }

    public override void Set(IShape shape, object p)
    {
      shape.TextFrame.SetFontName(null, (string)p);
    }
  }
}
