/*
 * Exposes the color of a run's bullet. It uses its own TextRunBullet instance both to decide
 * whether the attribute applies and to read the bullet format.
 */
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.TextRun {
	public class TextRunBulletColor : Base.BaseAttributeTextRun {
		private TextRunBullet textRunBullet;

		public TextRunBulletColor(Container container) : base(container, typeof(Models.Color), false) {
			TextRunBullet = new TextRunBullet(container);
		}

		public override bool Has(Models.TextRun item) {
			// Because Get is called here, a bullet whose color is null makes the run ineligible.
			return base.Has(item) && TextRunBullet.Has(item) && Get(item).IsNotNull();
		}

		public override object Get(Models.TextRun item) {
			return (TextRunBullet.Get(item) as FontFormat).BulletFormat.Color;
		}

		public override void Set(Models.TextRun item, object p) {
            var value = new BulletFormat();
            value.Color = p as Models.Color;
            // The written bullet format is flagged only with the Color feature.
            value.Features = BulletFormatFeatures.Color;
            item.TextFrame.SetBulletFormat(item.Range, value);
        }

		public TextRunBullet TextRunBullet {
			get { return textRunBullet; }
			set { textRunBullet = value; }
		}
	}
}
