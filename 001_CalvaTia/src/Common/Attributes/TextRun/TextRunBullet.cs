/*
 * Exposes a text run's FontFormat as a bullet attribute, which is compared and displayed only
 * through its bullet format. It applies to writable runs that are neither empty nor
 * whitespace-only. Set pushes the given format's bullet onto the run's range.
 */
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.TextRun {
	public class TextRunBullet : Base.BaseAttributeTextRun {
        public TextRunBullet(Container container) : base(container, typeof(FontFormat), false) {
            ValueEqualityComparerEquals = new AdapterEqualityComparer<FontFormat>(Singleton<FontFormat.ComparerBulletFormat>.Instance);
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
			GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
			ValueToVisualConverter = new ConverterLambda(a => (a as FontFormat).BulletFormat);
		}

		public override bool Has(Models.TextRun item) {
			// Runs without a bullet format are excluded, and so are runs whose bullet is of any
			// type other than unnumbered.
			return base.Has(item) && item.DataC<FontFormat>().BulletFormat.IsNotNull() && !item.TextFrame.IsReadOnly && item.Text.Length > 0 && !item.Text.IsWhitespace() && item.DataC<FontFormat>().BulletFormat.Type == MsoBulletType.msoBulletUnnumbered;
		}

		public override object Get(Models.TextRun item) {
			return item.DataC<FontFormat>();
		}

		public override void Set(Models.TextRun item, object p) {
			item.TextFrame.SetBulletFormat(item.Range, (p as FontFormat).BulletFormat);
		}
	}
}
