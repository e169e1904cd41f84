/*
 * Exposes a text run's font color, compared by a color comparer and shown unchanged. Set writes
 * the color over the run's range.
 */
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.TextRun {
	public class TextRunFontColor : Base.BaseAttributeTextRun {
        public TextRunFontColor(Container container) : base(container, typeof(Models.Color), false) {
            ValueToVisualConverter = Singleton<ConverterNeutral>.Instance;
            ValueEqualityComparerEquals = Singleton<EqualityComparerColor>.Instance;
            ValueEqualityComparerEqualsConsistent = Singleton<EqualityComparerColor>.Instance;
		}

		public override bool Has(Models.TextRun textRun) {
			// Runs qualify only if they have a FontFormat with a non-null color. Trim makes runs
			// of only whitespace count as empty, so they are excluded.
			return textRun.Data is FontFormat && textRun.DataC<FontFormat>().Color.IsNotNull() && !string.IsNullOrEmpty(textRun.Text.Trim());
		}

		public override object Get(Models.TextRun textRun) {
			return textRun.DataC<FontFormat>().Color;
		}

		public override void Set(Models.TextRun textRun, object p) {
			textRun.TextFrame.SetFontColor(textRun.Range, p as Models.Color);
		}
	}
}
