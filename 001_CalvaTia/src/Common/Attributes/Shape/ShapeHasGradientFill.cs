/*
 * Treats a shape's fill as a boolean that is true when its FillStyle value is of Gradient type. It
 * applies only when the FillStyle holder and its value are both non-null.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeHasGradientFill : BaseAttributeShape
  {
    public ShapeHasGradientFill(Container container)
      : base(container, typeof(bool), false)
    {
    }

    public override bool Has(IShape shape)
    {
      return shape.FillStyle.IsNotNull() && shape.FillStyle.Value.IsNotNull();
    }

    public override object Get(IShape shape)
    {
      return shape.FillStyle.Value.Type == FillStyle.FillType.Gradient;
    }

    public override void Set(IShape shape, object p)
    {
      // The fill is rewritten only when the requested state differs from the current one. Both
      // branches copy colors, visibility, transparency and gradient stops, and set texture and
      // pattern to mixed. Turning the gradient off sets style and color type to mixed; turning it
      // on sets a horizontal one-color gradient.
      bool flag = (bool)Get(shape);
      bool flag2 = (bool)p;
      if (flag && !flag2)
      {
        FillStyle value = shape.FillStyle.Value;
        shape.FillStyle.Value = new FillStyle(value.ForeColor, value.BackColor, value.Visible, MsoTextureType.msoTextureTypeMixed, MsoPatternType.msoPatternMixed, MsoGradientStyle.msoGradientMixed, MsoGradientColorType.msoGradientColorMixed, value.Transparency, value.GradientStops);
      }
      else if (!flag && flag2)
      {
        FillStyle value2 = shape.FillStyle.Value;
        shape.FillStyle.Value = new FillStyle(value2.ForeColor, value2.BackColor, value2.Visible, MsoTextureType.msoTextureTypeMixed, MsoPatternType.msoPatternMixed, MsoGradientStyle.msoGradientHorizontal, MsoGradientColorType.msoGradientOneColor, value2.Transparency, value2.GradientStops);
      }
    }
  }
}
