/*
 * Reads and writes a shape's vertical flip flag as a boolean. It applies only to line shapes that
 * also pass the base check.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeIsFlippedVertical : BaseAttributeShape
  {
    public ShapeIsFlippedVertical(Container container)
      : base(container, typeof(bool), false)
    {
    }

    public override bool Has(IShape item)
    {
      return base.Has(item) && item.IsOfType(MsoShapeType.msoLine);
    }

    public override object Get(IShape item)
    {
      return item.IsFlippedVertical;
    }

    public override void Set(IShape item, object p)
    {
      item.IsFlippedVertical = (bool)p;
    }
  }
}
