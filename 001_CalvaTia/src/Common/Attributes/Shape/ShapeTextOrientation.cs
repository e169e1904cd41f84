/*
 * Maps a shape's text-frame orientation to an enum attribute. It is offered only on writable text
 * frames whose parent type supports orientation, and it uses enum equality, a localized display
 * converter and node grouping.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
	public class ShapeTextOrientation : BaseAttributeShape
	{
		#region Constructors

		public ShapeTextOrientation(Container container)
			: base(container, typeof(MsoTextOrientation), false)
		{
			ValueEqualityComparerEquals = EqualityComparerEnum.Instance;
			ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
			ValueToVisualConverter = new ConverterLocalizedValue(GetType().Name);
			GroupDescriptionConverter = ConverterGroupNode.Instance;
		}

		#endregion Constructors

		#region BaseAttributeShape

		public override bool Has(IShape shape)
		{
			return base.Has(shape) && shape.HasTextFrame && !shape.TextFrame.IsReadOnly && ParentTypeExtensions.SupportsTextOrientation(shape.ParentType);
		}

		public override object Get(IShape shape)
		{
			return shape.TextFrame.TextOrientation;
		}

		public override void Set(IShape shape, object p)
		{
			// A PlaceholderValue stands for no orientation of its own, so in that case the
			// orientation is copied from the shape's placeholder text frame. Any other object is
			// cast directly to MsoTextOrientation.
			shape.TextFrame.TextOrientation = p is PlaceholderValue ? shape.Placeholder.TextFrame.TextOrientation : (MsoTextOrientation)p;
		}

		#endregion BaseAttributeShape
	}
}
