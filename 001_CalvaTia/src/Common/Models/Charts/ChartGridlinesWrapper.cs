/*
 * Wraps a gridline set as an outline-only chart shape, named from the axis type and whether it
 * holds the major or minor lines. Fill is a shared empty property. Bounds come from
 * `PlotAreaDimensionsUpdater`. `Update` runs once both styles are set.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using Power = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models.Charts
{
	public class ChartGridlinesWrapper : ChartShapeBase<Power.Gridlines>
	{
		public ChartGridlinesWrapper(Container container, Power.Gridlines shape, Power.XlAxisType axisType, SlideIndex slideNumber, bool majorGridLines, string designName) :
			base(container, shape, slideNumber, designName)
		{
			// The name has two fixed prefixes, then the axis type, then one of two strings chosen
			// by `majorGridLines`, so major and minor sets on one axis get different names.
			Name = $"{Module.myStr("22")}{Module.myStr("20")}{axisType}, {(majorGridLines ? Module.myStr("19") : Module.myStr("18"))})";
			OutlineStyle = new PpOutlineStyleChartBorderProperty(this, Singleton<OutlineLink>.Instance, Singleton<OutlineChartBorderLink>.Instance);
			// Gridlines expose no fill target, so the shared empty fill property stands in.
			FillStyle = Singleton<PropertyEmpty<Common.Models.FillStyle>>.Instance;
			Update();
		}

		protected override IChartShapeDimensionsUpdater DimensionsUpdater => Singleton<PlotAreaDimensionsUpdater>.Instance;

		public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
		{
			/// <summary>
			/// The `as` cast gives null for other shape types, and the access then throws.
			/// </summary>
			public object GetTarget(IShape shape) => (shape as ChartGridlinesWrapper).Shape.Border;
		}

		public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
		{
			public object GetTarget(IShape shape) => (shape as ChartGridlinesWrapper).Shape.Format.Line;
		}
	}
}
