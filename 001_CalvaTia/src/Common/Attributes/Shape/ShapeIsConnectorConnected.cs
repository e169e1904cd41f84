/*
 * Reports a shape's IsConnectorConnected flag as a boolean. Has returns true for every shape, and
 * there is no Set override.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeIsConnectorConnected : BaseAttributeShape
  {
    public ShapeIsConnectorConnected(Container container)
      : base(container, typeof(bool), false)
    {
    }

    public override bool Has(IShape shape)
    {
      return true;
    }

    public override object Get(IShape shape)
    {
      return shape.IsConnectorConnected;
    }
  }
}
