/*
 * Reports whether a shape has a text frame with at least one text run, as a boolean with no Set
 * override. Get returns Has, and the base check is not applied.
 */
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeHasText : BaseAttributeShape
  {
    public ShapeHasText(Container container)
      : base(container, typeof(bool), true)
    {
    }

    public override bool Has(IShape shape)
    {
      return shape.HasTextFrame && shape.TextFrame.TextRuns.Any();
    }

    public override object Get(IShape shape)
    {
      return Has(shape);
    }
  }
}
