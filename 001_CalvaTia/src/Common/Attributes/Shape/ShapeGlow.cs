/*
 * Reads and writes a shape's Glow. It applies only when both the shape's own or contained type and
 * its parent type support glow.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeGlow : BaseAttributeShape
  {
    public ShapeGlow(Container container)
      : base(container, typeof(Glow), false)
    {
      ValueToVisualConverter = new ConverterLambda(a => text(a as Glow));
    }

    public override bool Has(IShape item)
    {
      return base.Has(item) && item.ShapeOrContainedType().SupportsGlow() && item.ParentType.SupportsGlow();
    }

    public override object Get(IShape shape)
    {
      return shape.Glow;
    }

    public override void Set(IShape shape, object p)
    {
      shape.Glow = (Glow)p;
    }

    private object text(Glow a)
    {
      // A missing glow, or one with radius 0, shows as the None text; any other glow shows as its
      // color.
      if ((object)a == null || a.Radius == 0f)
      {
        return Texts.None();
      }
      return a.Color;
    }
  }
}
