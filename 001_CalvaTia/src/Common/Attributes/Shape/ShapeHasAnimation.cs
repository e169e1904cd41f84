/*
 * Reports whether a shape has animation as a boolean, with no Set override; Has returns true for
 * every shape and skips the base check.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeHasAnimation : BaseAttributeShape
  {
    public ShapeHasAnimation(Container container)
      : base(container, typeof(bool), true)
    {
    }

    public override bool Has(IShape shape)
    {
      return true;
    }

    public override object Get(IShape shape)
    {
      return shape.HasAnimation;
    }
  }
}
