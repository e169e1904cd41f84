/*
 * Reads and writes a shape's IsVisible flag as a boolean. Has returns true for every shape, so the
 * base check is never applied.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeIsVisible : BaseAttributeShape
  {
    public ShapeIsVisible(Container container)
      : base(container, typeof(bool), false)
    {
    }

    public override bool Has(IShape shape)
    {
      return true;
    }

    public override object Get(IShape shape)
    {
      return shape.IsVisible;
    }

    public override void Set(IShape shape, object value)
    {
      shape.IsVisible = (bool)value;
    }
  }
}
