/*
 * Gives a chart data table fixed display text as a single text run in the table's chart font.
 */
using MelmeTor.Math;
using System.Linq;
using CalvaTia.Common.Interfaces;
using Power = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models.Charts
{
	public class ChartDataTableTextFrame : ChartReadonlyTextFrameBase
	{
		public ChartDataTableTextFrame(ChartDataTableWrapper dataTable) : base(dataTable) { }

		protected override Power.ChartFont ChartFont => (Shape as ChartDataTableWrapper).Shape.Font;

		protected override void UpdateTextAndTextRuns()
		{
			// The text is a fixed `Module.myStr` value and is not read from the table's cells.
			Text = Module.myStr("12");
			// The single run spans that string and takes the first font format; its container is
			// null.
			TextRuns = new[] { new TextRun(null, this, new Range<int>(0, Text.Length), FontFormats.First()) };
		}
	}
}
