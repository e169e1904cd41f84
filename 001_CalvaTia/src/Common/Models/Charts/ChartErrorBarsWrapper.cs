/*
 * Wraps a series' error bars as a chart shape that has an outline but no fill or text. Bounds come
 * from `PlotAreaDimensionsUpdater`, the same updater the gridlines use.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using Power = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models.Charts
{
	public class ChartErrorBarsWrapper : ChartShapeBase<Power.ErrorBars>
	{
		public ChartErrorBarsWrapper(Container container, Power.ErrorBars shape, SlideIndex slideNumber, string designName, int seriesIndex) :
			base(container, shape, slideNumber, designName)
		{
			// The name joins the series index with the name of the error bars' parent, read
			// late-bound through `ToDynamic`.
			Name = $"{Module.myStr("2")}{seriesIndex}, {Module.myStr("3")}{Shape.Parent.ToDynamic().Name})";
			OutlineStyle = new PpOutlineStyleChartBorderProperty(this, Singleton<OutlineLink>.Instance, Singleton<OutlineChartBorderLink>.Instance);
			// The shared empty property stands in for fill, because the links only expose line and
			// border targets.
			FillStyle = Singleton<PropertyEmpty<Common.Models.FillStyle>>.Instance;
			Update();
		}

		protected override IChartShapeDimensionsUpdater DimensionsUpdater => Singleton<PlotAreaDimensionsUpdater>.Instance;

		public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
		{
			/// <summary>
			/// The `as` cast gives null for other shape types, and the access then throws.
			/// </summary>
			public object GetTarget(IShape shape) => (shape as ChartErrorBarsWrapper).Shape.Border;
		}

		public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
		{
			public object GetTarget(IShape shape) => (shape as ChartErrorBarsWrapper).Shape.Format.Line;
		}
	}
}
