/*
 * Treats a run's bullet and its indentation as a single FontFormat value, compared with the
 * bullet-with-indents comparer. Set applies that value through the inner bullet attribute and the
 * inner indents attribute in turn.
 */
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.TextRun {
	public class TextRunBulletWithIndents : Base.BaseAttributeTextRun {
		private bool allowUnspecifiedIndents;
		private IAttribute textRunBullet;
        private IAttribute textRunIndents;

		public TextRunBulletWithIndents(Container container) : base(container, typeof(FontFormat), false) {
			ValueEqualityComparerEquals = new AdapterEqualityComparer<FontFormat>(Singleton<FontFormat.ComparerBulletWithIndents>.Instance);
			ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
			GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
			ValueToVisualConverter = new ConverterLambda(a => (a as FontFormat).BulletFormat);
			textRunBullet = new TextRunBullet(container);
			textRunIndents = new TextRunIndents(container);
		}

		public override bool Has(Models.TextRun item) {
			// The indents check is always required. The bullet check is skipped when
			// AllowUnspecifiedIndents is true, so runs with a numbered bullet or no bullet can
			// still qualify.
			return base.Has(item) && (AllowUnspecifiedIndents || textRunBullet.Has(item)) && textRunIndents.Has(item);
		}

		public override object Get(Models.TextRun item) {
			return item.DataC<FontFormat>();
		}

		public override void Set(Models.TextRun item, object p) {
			// The bullet format is written before the indents, and both receive the same
			// FontFormat.
			textRunBullet.Set(item, p);
			textRunIndents.Set(item, p);
		}

		public bool AllowUnspecifiedIndents {
			get { return allowUnspecifiedIndents; }
			set { allowUnspecifiedIndents = value; }
		}
	}
}
