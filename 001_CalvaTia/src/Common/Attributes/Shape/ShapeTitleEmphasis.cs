/*
 * Reports and adjusts font emphasis flags on title-like placeholders. Get ORs together the
 * emphasis of every font format in the frame, and the comparer treats a wanted emphasis as matched
 * when all of its flags are present. Set either replaces each run's emphasis outright on layouts
 * or adds flags to each run's existing ones, with Clean handled as a special value.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Shape
{
	public class ShapeTitleEmphasis : BaseAttributeShape
	{
		#region Constructors

		public ShapeTitleEmphasis(Container container)
			: base(container, typeof(FontEmphasis), false)
		{
			ValueEqualityComparerEquals = ValueEqualityComparerEqualsConsistent = ShapeTitleEmphasisComparer.Instance;
		}

		#endregion Constructors

		#region BaseAttributeShape, IAttribute

		public override bool Has(IShape shape)
		{
			if (base.Has(shape))
			{
				// Title, vertical title, center title, subtitle and mixed placeholders qualify.
				// Any other placeholder type, or a frame that is read-only or has no font formats,
				// gives false.
				if (shape.PlaceholderType == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderTitle
					|| shape.PlaceholderType == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderVerticalTitle
					|| shape.PlaceholderType == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderCenterTitle
					|| shape.PlaceholderType == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderSubtitle
					|| shape.PlaceholderType == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderMixed)
				{
					if (shape.HasTextFrame && !shape.TextFrame.IsReadOnly)
					{
						return shape.TextFrame.FontFormats.Any();
					}
				}
			}
			return false;
		}

		public override object Get(IShape shape)
		{
			// Flags are unioned across formats. For example, one format with flag A and another
			// with flag B yields A|B, so a flag reported here need not be set on every run.
			var result = FontEmphasis.None;
			foreach (var format in shape.TextFrame.FontFormats)
			{
				result |= format.Emphasis;
			}
			return result;
		}

		public override void Set(IShape shape, object value)
		{
			var textFrame = shape.TextFrame;
			var textRange = (FontEmphasis)value;
			foreach (var textRun in textFrame.TextRuns)
			{
				var emphasis = textRun.DataC<FontFormat>().Emphasis;
				// On a layout the requested value replaces each run's emphasis, Clean included.
				// Elsewhere the value is ORed into each run's existing flags, and Clean changes
				// nothing.
				if (shape.ParentType == ParentType.Layout)
				{
					textFrame.SetFontEmphasis(textRun.Range, textRange);
				}
				else if (textRange != FontEmphasis.Clean)
				{
					textFrame.SetFontEmphasis(textRun.Range, emphasis | textRange);
				}
			}
		}
		#endregion BaseAttributeShape, IAttribute

		#region IEqualityComparer

		public class ShapeTitleEmphasisComparer : Singleton<ShapeTitleEmphasisComparer>, IEqualityComparer<object>
		{
			public bool Equals(object x, object y)
			{
				// x is the current emphasis and y the wanted one; they match when every flag of y
				// is also set in x. For example, current A|B matches wanted A but not wanted A|C.
				var entityEmphasis = (FontEmphasis)x;
				var fontEmphasis = (FontEmphasis)y;
				if (fontEmphasis == FontEmphasis.Clean) return true; // clean is special
				return (entityEmphasis & fontEmphasis) == fontEmphasis;
			}

			public int GetHashCode(object obj)
			{
				return obj.GetHashCode();
			}
		}

		#endregion IEqualityComparer
	}
}
