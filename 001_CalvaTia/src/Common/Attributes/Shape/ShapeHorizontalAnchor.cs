/*
 * Reads and writes a shape's horizontal text anchor as an MsoTextEffectAlignment. Values are
 * compared with the enum comparer and shown as localized text keyed by this class's name.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Shape
{
  public class ShapeHorizontalAnchor : BaseAttributeShape
  {
    public ShapeHorizontalAnchor(Container container)
      : base(container, typeof(MsoTextEffectAlignment), false)
    {
      ValueEqualityComparerEquals = Singleton<EqualityComparerEnum>.Instance;
      ValueEqualityComparerEqualsConsistent = Singleton<EqualityComparerEnum>.Instance;
      ValueToVisualConverter = new ConverterLocalizedValue(GetType().Name);
    }

    public override bool Has(IShape item)
    {
      // A shape is excluded if its type does not support a horizontal anchor or its anchor reads
      // as mixed.
      return base.Has(item) && item.ShapeOrContainedType().SupportsHorizontalAnchor() && item.HorizontalAnchor != MsoTextEffectAlignment.msoTextEffectAlignmentMixed;
    }

    public override object Get(IShape shape)
    {
      return shape.HorizontalAnchor;
    }

    public override void Set(IShape shape, object p)
    {
      // A PlaceholderValue copies the anchor from the shape's placeholder instead of casting the
      // value.
      shape.HorizontalAnchor = (p is PlaceholderValue) ? shape.Placeholder.HorizontalAnchor : ((MsoTextEffectAlignment)p);
    }
  }
}
