/*
 * Reports whether a shape draws nothing visible, as a boolean with no Set override. It is true
 * only when the outline is null, colorless or hidden and the fill is null, of type None or hidden.
 * Has is not overridden, so the base check decides applicability.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeIsTransparent : BaseAttributeShape
  {
    public ShapeIsTransparent(Container container)
      : base(container, typeof(bool), true)
    {
    }

    public override object Get(IShape shape)
    {
      return (shape.OutlineStyle.Value.IsNull() || shape.OutlineStyle.Value.Color.IsNull() || !shape.OutlineStyle.Value.Visible) && (shape.FillStyle.Value.IsNull() || shape.FillStyle.Value.Type == FillStyle.FillType.None || !shape.FillStyle.Value.Visible);
    }
  }
}
