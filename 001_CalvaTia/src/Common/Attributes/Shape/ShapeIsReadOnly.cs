/*
 * Reports a shape's IsReadOnly flag as a boolean with no Set override; Has returns true for every
 * shape.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeIsReadOnly : BaseAttributeShape
  {
    public ShapeIsReadOnly(Container container)
      : base(container, typeof(bool), true)
    {
    }

    public override bool Has(IShape shape)
    {
      return true;
    }

    public override object Get(IShape shape)
    {
      return shape.IsReadOnly;
    }
  }
}
