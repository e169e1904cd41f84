/*
 * Pairs a run's font color with the color behind it. The background is the text shape's own fill
 * fore color or, if that shape has no fill, the fill of a slide shape that covers the run. Set
 * changes only the foreground.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.TextRun {
	public class TextRunFontColors : Base.BaseAttributeTextRun {
		public TextRunFontColors(Container container) : base(container, typeof(ColorPair), false) {
            ValueToVisualConverter = Singleton<ConverterNeutral>.Instance;
        }

		public override bool Has(Models.TextRun textRun) {
			return textRun.Data is FontFormat && textRun.DataC<FontFormat>().Color.IsNotNull() && !string.IsNullOrEmpty(textRun.Text.Trim());
		}

		public override object Get(Models.TextRun textRun) {
			return new ColorPair(textRun.DataC<FontFormat>().Color, color(textRun));
		}

		public override void Set(Models.TextRun textRun, object p) {
			textRun.TextFrame.SetFontColor(textRun.Range, (p as ColorPair).Foreground);
		}

		private Models.Color color(Models.TextRun a) {
			if (a.TextFrame.Shape.FillStyle.Value.IsNull())
				return ExtractBackgroundShapeColor(a);
			else
				return a.TextFrame.Shape.FillStyle.Value.ForeColor;
		}

		public Models.Color ExtractBackgroundShapeColor(Models.TextRun t) {
			// Transparent is returned for empty text and when no slide shape covers enough of the
			// run.
			var color = (Models.Color) TransparentColor.Instance; 

			if (!string.IsNullOrEmpty(t.Text)) {
				var rect = t.TextFrame.TextRunRect(t);
				var area = rect.Size.X*rect.Size.Y;
				var shape = t.TextFrame.Shape;

				// Candidates are the other slide shapes that intersect the run, together with
				// their child shapes. Placeholders and unfilled shapes are dropped, and a
				// candidate must cover at least 60% of the run's area. The highest Ordinal wins,
				// so a 100x20 run (area 2000) needs at least 1200 of overlap.
				var backgroundShape =
					((t.TextFrame.Shape as TreeNode).ParentOfType<IPresentation>().SlideShapes.Where(c => c != shape && c.Rect().Intersects(rect)).SelectMany(
						a1 => a1.Shapes.Append(a1)).Where(a1 => a1.ShapeType != Microsoft.Office.Core.MsoShapeType.msoPlaceholder).Where(a1 => a1.FillStyle.Value.IsNotNull()).Where(a1 => a1.Rect().Intersection(rect).Size.X * a1.Rect().Intersection(rect).Size.Y / area >= 0.6f).OrderByDescending(
						a1 => a1.Ordinal)).FirstOrDefault();

				if (backgroundShape.IsNotNull()) 
                    color = backgroundShape.FillStyle.Value.ForeColor;
			}

			return color;
		}
	}
}
