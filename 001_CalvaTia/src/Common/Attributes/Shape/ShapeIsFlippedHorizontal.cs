/*
 * Reads and writes a shape's horizontal flip flag as a boolean. It applies only to line shapes
 * that also pass the base check.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeIsFlippedHorizontal : BaseAttributeShape
  {
    public ShapeIsFlippedHorizontal(Container container)
      : base(container, typeof(bool), false)
    {
    }

    public override bool Has(IShape item)
    {
      return base.Has(item) && item.IsOfType(MsoShapeType.msoLine);
    }

    public override object Get(IShape item)
    {
      return item.IsFlippedHorizontal;
    }

    public override void Set(IShape item, object p)
    {
      item.IsFlippedHorizontal = (bool)p;
    }
  }
}
