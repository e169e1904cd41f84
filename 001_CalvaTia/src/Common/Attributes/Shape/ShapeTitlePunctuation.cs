/*
 * Classifies how a title placeholder's text ends in punctuation, and can insert or remove one
 * character to reach a requested state. Has hides titles that are empty or classified as Other,
 * and Get returns the classification. Set asks the punctuation helpers for an action and an index
 * before editing the frame.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Text;

namespace CalvaTia.Common.Attributes.Shape
{
	public class ShapeTitlePunctuation : BaseAttributeShape
	{
		#region Constructors

		public ShapeTitlePunctuation(Container container)
			: base(container, typeof(Punctuation), false)
		{
			ValueEqualityComparerEquals = ValueEqualityComparerEqualsConsistent = EqualityComparerEnum.Instance;
			ValueToVisualConverter = new ConverterLocalizedValue(GetType().Name);
			NodeDescriptionConverter = ConverterShapeNodeText.Instance;
		}

		#endregion Constructors

		#region BaseAttributeShape

		public override bool Has(IShape shape)
		{
			// The classification is computed here and again in Get; any category other than Other
			// keeps the attribute available.
			return base.Has(shape) && shape.PlaceholderType == PpPlaceholderType.ppPlaceholderTitle
				&& !string.IsNullOrEmpty(shape.TextFrame.Text) && !shape.TextFrame.IsReadOnly
				&& !(shape.TextFrame.Text.ToPunctuation() == Punctuation.Other);
		}

		public override object Get(IShape shape)
		{
			return shape.TextFrame.Text.ToPunctuation();
		}

		public override void Set(IShape shape, object p)
		{
			var text = shape.TextFrame.Text;
			var punctuation = (Punctuation)p;
			var action = text.ToPunctuationAction(punctuation);
			// InsertDot inserts the first PUNCTUATION character as a zero-length replacement at
			// the computed index, and RemoveDot deletes the single character at that index. Any
			// other action leaves the text as it is.
			if (action == PunctuationExtensions.Action.InsertDot)
			{
				var index = text.ToPunctuationActionIndex(punctuation);
				shape.TextFrame.ReplaceText(new Range<int>(index, 0), PunctuationExtensions.PUNCTUATION[0].ToString());
			}
			else if (action == PunctuationExtensions.Action.RemoveDot)
			{
				var index = text.ToPunctuationActionIndex(punctuation);
				shape.TextFrame.ReplaceText(new Range<int>(index, 1), string.Empty);
			}
		}
		#endregion BaseAttributeShape
	}
}
