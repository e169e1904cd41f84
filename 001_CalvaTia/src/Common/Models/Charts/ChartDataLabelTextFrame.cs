/*
 * Exposes a chart data label's text as one read-only text run that uses the label's chart font.
 */
using System.Linq;
using MelmeTor.Math;
using MelmeTor.Model;
using CalvaTia.Common.Interfaces;
using Power = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models.Charts
{
	public class ChartDataLabelTextFrame : ChartReadonlyTextFrameBase
	{
		public ChartDataLabelTextFrame(ChartDataLabelWrapper dataLabel) : base(dataLabel) { }

		protected override Power.ChartFont ChartFont => (Shape as ChartDataLabelWrapper).Shape.Font;

		protected override void UpdateTextAndTextRuns()
		{
			// The text is re-read from the interop label on each update.
			Text = (Shape as ChartDataLabelWrapper).Shape.Text;
			// One run covers the whole text, from 0 to `Text.Length`; `First()` throws if
			// `FontFormats` is empty.
			TextRuns = new TextRuns(this, new[] { new TextRun(Container.Empty, this, new Range<int>(0, Text.Length), FontFormats.First()) });
		}
	}
}
