/*
 * Exposes the size of a shape's first font format as a float, with the float calculator as its
 * ValueCalculator. It applies only to shapes that have a text frame with font formats and every
 * TextFull feature bit set. Set passes a null range to SetFontSize.
 */
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeFontSize : BaseAttributeShape
  {
    public ShapeFontSize(Container container)
      : base(container, typeof(float), false)
    {
      ValueCalculator = Singleton<CalculatorFloat>.Instance;
    }

    public override bool Has(IShape shape)
    {
      return base.Has(shape) && shape.HasTextFrame && (shape.Features & ShapeFeatures.TextFull) == ShapeFeatures.TextFull && shape.TextFrame.FontFormats.Any();
    }

    public override object Get(IShape shape)
    {
      return shape.TextFrame.FontFormats.First().Size;
    }

    public override void Set(IShape shape, object p)
    {
      shape.TextFrame.SetFontSize(null, (float)p);
    }
  }
}
