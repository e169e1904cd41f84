/*
 * Maps a text frame's vertical anchor to an enum attribute. It is offered on writable frames only
 * when both the shape's own or contained type and its parent type support anchoring.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
	public class ShapeVerticalAnchor : BaseAttributeShape
	{
		#region Constructors

		public ShapeVerticalAnchor(Container container)
			: base(container, typeof(MsoVerticalAnchor), false)
		{
			ValueEqualityComparerEquals = EqualityComparerEnum.Instance;
			ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
			ValueToVisualConverter = new ConverterLocalizedValue(GetType().Name);
		}

		#endregion Constructors

		#region BaseAttributeShape

		public override bool Has(IShape item)
		{
			return base.Has(item) && item.HasTextFrame && !item.TextFrame.IsReadOnly
				&& IShapeExtensions.ShapeOrContainedType(item).SupportsVerticalAnchor() && ParentTypeExtensions.SupportsVerticalAnchor(item.ParentType);
		}

		public override object Get(IShape shape)
		{
			// Without a text frame, Get falls back to top anchoring instead of reading a frame.
			if (shape.HasTextFrame)
			{
				return shape.TextFrame.VerticalAnchor;
			}
			return MsoVerticalAnchor.msoAnchorTop;
		}

		public override void Set(IShape shape, object p)
		{
			if (shape.HasTextFrame)
			{
				// A PlaceholderValue copies the anchor from the placeholder's text frame, and any
				// other value is cast to MsoVerticalAnchor. Shapes with no text frame are left
				// unchanged.
				shape.TextFrame.VerticalAnchor = p is PlaceholderValue ? shape.Placeholder.TextFrame.VerticalAnchor : (MsoVerticalAnchor)p;
			}
		}

		#endregion BaseAttributeShape
	}
}
