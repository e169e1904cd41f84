/*
 * Reports whether a shape shows an outline, as a boolean with no Set override. Tables, groups,
 * shapes inside a table, and shapes whose outline value is null or not IsActualVisible are all
 * excluded. Get returns Has, so an excluded shape reads as false.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeHasOutline : BaseAttributeShape
  {
    public ShapeHasOutline(Container container)
      : base(container, typeof(bool), true)
    {
    }

    public override bool Has(IShape shape)
    {
      return base.Has(shape) && !shape.IsOfType(MsoShapeType.msoTable) && !shape.IsOfType(MsoShapeType.msoGroup) && shape.ParentType != ParentType.Table && shape.OutlineStyle.Value.IsNotNull() && shape.OutlineStyle.Value.IsActualVisible();
    }

    public override object Get(IShape shape)
    {
      return Has(shape);
    }
  }
}
