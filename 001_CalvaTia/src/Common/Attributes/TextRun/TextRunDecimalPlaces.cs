/*
 * Exposes the number of decimal places of a run that holds a parsed number, as an integer
 * attribute. Set rebuilds the number text with the new count and replaces the run's text with it.
 */
using System;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.TextRun {
	public class TextRunDecimalPlaces : Base.BaseAttributeTextRun {
		/// <summary>
		/// This display converter appends one suffix when the count is exactly 1 and a different
		/// suffix for every other count.
		/// </summary>
		private sealed class ConverterDecimalPlaces : Singleton<ConverterDecimalPlaces>, IConverter<object, object> {
			public object Convert(object value) {
				var count = (int) value;

				if (count == 1)
					return count.ToString() + w.axo(1580173636);
				else
					return count.ToString() + w.axo(1580173643);
			}

			public Type SupportedType() {
				return typeof(int);
			}
		}

		public TextRunDecimalPlaces(Container container) : base(container, typeof(int), false) {
			ValueEqualityComparerEquals = Singleton<EqualityComparerInt>.Instance;
			ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
			GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
			ValueToVisualConverter = Singleton<ConverterDecimalPlaces>.Instance;
		}

		public override bool Has(Models.TextRun item) {
			// Only writable runs qualify whose data is a NumberFormatParser holding a valid
			// decimal with at least one decimal place.
			return !item.TextFrame.IsReadOnly && item.Data is NumberFormatParser && item.DataC<NumberFormatParser>().IsValidDecimal && item.DataC<NumberFormatParser>().NumDecimals > 0;
		}

		public override object Get(Models.TextRun item) {
			return item.DataC<NumberFormatParser>().NumDecimals;
		}

		public override void Set(Models.TextRun item, object p) {
			// A new parser is built from the run's parser with only NumDecimals changed. Its
			// ToString output then replaces the text over the run's range.
			var parser = new NumberFormatParser(item.DataC<NumberFormatParser>()) {NumDecimals = (int) p};
			item.TextFrame.ReplaceText(item.Range, parser.ToString());
		}
	}
}
