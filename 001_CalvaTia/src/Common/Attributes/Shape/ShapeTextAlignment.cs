/*
 * Maps the paragraph alignment of a shape's text frame to an enum attribute. Values compare by
 * enum equality, are shown through a localized converter keyed by the class name, and are grouped
 * by node.
 */
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape
{
	public class ShapeTextAlignment : BaseAttributeShape
	{
		#region Constructors

		public ShapeTextAlignment(Container container)
			: base(container, typeof(MsoParagraphAlignment), false)
		{
			ValueEqualityComparerEquals = EqualityComparerEnum.Instance;
			ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
			ValueToVisualConverter = new ConverterLocalizedValue(GetType().Name);
			GroupDescriptionConverter = ConverterGroupNode.Instance;
		}

		#endregion Constructors

		#region BaseAttributeShape

		/// <summary>
		/// Requires a writable text frame with at least one font format, because Get reads the
		/// first format and would otherwise have nothing to return.
		/// </summary>
		public override bool Has(IShape shape)
		{
			return base.Has(shape) && shape.HasTextFrame && !shape.TextFrame.IsReadOnly
				&& shape.TextFrame.FontFormats.Any();
		}

		public override object Get(IShape shape)
		{
			// Only the first font format's alignment is reported; later formats are not consulted,
			// even when they differ.
			return shape.TextFrame.FontFormats.First().Alignment;
		}

		public override void Set(IShape shape, object p)
		{
			shape.TextFrame.SetTextAlignment((MsoParagraphAlignment)p);
		}

		#endregion BaseAttributeShape
	}
}
