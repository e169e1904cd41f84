/*
 * Classifies an interop chart by comparing its `ChartType` against fixed sets of `XlChartType`
 * values. Each comparison re-reads `ChartType` through the COM object.
 */
using Microsoft.Office.Core;
using Power = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models.Charts
{
	public static class ChartExtensions
	{
		/// <summary>
		/// True for exactly five types: 2D and 3D pie, their exploded forms, and pie-of-pie.
		/// </summary>
		public static bool IsPieChart(this Power.Chart chart)
		{
			return chart.ChartType == XlChartType.xl3DPie ||
				chart.ChartType == XlChartType.xl3DPieExploded ||
				chart.ChartType == XlChartType.xlPie ||
				chart.ChartType == XlChartType.xlPieExploded ||
				chart.ChartType == XlChartType.xlPieOfPie;
		}

		/// <summary>
		/// False only for the two bubble types; every other type, pie included, returns true.
		/// </summary>
		public static bool HasAxisCategoryNames(this Power.Chart chart)
		{
			return chart.ChartType != XlChartType.xlBubble &&
				chart.ChartType != XlChartType.xlBubble3DEffect;
		}

		/// <summary>
		/// True for the fourteen 100%-stacked types: column, bar and area in 2D and 3D, line with
		/// and without markers, and cylinder, cone and pyramid in column and bar form.
		/// </summary>
		public static bool IsStacked100Chart(this Power.Chart chart)
		{
			return chart.ChartType == XlChartType.xlColumnStacked100 ||
				chart.ChartType == XlChartType.xl3DColumnStacked100 ||
				chart.ChartType == XlChartType.xlBarStacked100 ||
				chart.ChartType == XlChartType.xl3DBarStacked100 ||
				chart.ChartType == XlChartType.xlLineStacked100 ||
				chart.ChartType == XlChartType.xlLineMarkersStacked100 ||
				chart.ChartType == XlChartType.xlAreaStacked100 ||
				chart.ChartType == XlChartType.xl3DAreaStacked100 ||
				chart.ChartType == XlChartType.xlCylinderColStacked100 ||
				chart.ChartType == XlChartType.xlCylinderBarStacked100 ||
				chart.ChartType == XlChartType.xlConeColStacked100 ||
				chart.ChartType == XlChartType.xlConeBarStacked100 ||
				chart.ChartType == XlChartType.xlPyramidColStacked100 ||
				chart.ChartType == XlChartType.xlPyramidBarStacked100;
		}
	}
}
