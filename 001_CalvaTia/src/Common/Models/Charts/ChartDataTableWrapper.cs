/*
 * Wraps a chart data table with a fixed name, outline and fill links, and a fixed-text frame. It
 * derives from `ChartShapeBase` and not the positioned base, so it defines no `ShapePosition` or
 * `ShapeSize`. Its bounds come from `DataTableDimensionsUpdater` instead. `Update` runs after all
 * properties are assigned.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using Power = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models.Charts
{
	public class ChartDataTableWrapper : ChartShapeBase<Power.DataTable>
	{
		public ChartDataTableWrapper(Container container, Power.DataTable shape, SlideIndex slideNumber, string designName) :
			base(container, shape, slideNumber, designName)
		{
			// The name does not depend on any argument, so every data table wrapper gets the same
			// name.
			Name = $"{Module.myStr("11")}";
			OutlineStyle = new PpOutlineStyleChartBorderProperty(this, Singleton<OutlineLink>.Instance, Singleton<OutlineChartBorderLink>.Instance);
			// Fill uses only the `Format.Fill` target, unlike data labels, which also link the
			// legacy `Fill`.
			FillStyle = new PpFillStyleProperty(this, Singleton<FillLink>.Instance);
			TextFrame = new ChartDataTableTextFrame(this);
			Update();
		}

		protected override IChartShapeDimensionsUpdater DimensionsUpdater => Singleton<DataTableDimensionsUpdater>.Instance;

		public class FillLink : Singleton<FillLink>, IPropertyLink
		{
			/// <summary>
			/// The `as` cast gives null for other shape types, and the access then throws.
			/// </summary>
			public object GetTarget(IShape shape) => (shape as ChartDataTableWrapper).Shape.Format.Fill;
		}

		public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
		{
			public object GetTarget(IShape shape) => (shape as ChartDataTableWrapper).Shape.Border;
		}

		public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
		{
			public object GetTarget(IShape shape) => (shape as ChartDataTableWrapper).Shape.Format.Line;
		}
	}
}
