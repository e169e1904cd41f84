/*
 * Wraps one chart data label as a positioned chart shape and names it from its series index and
 * point index. Outline and fill each get two interop targets, the `Format` object and the legacy
 * `Border` or `Fill` object. Text comes from a `ChartDataLabelTextFrame` bound to this wrapper.
 * `Update` runs last, after every property is assigned.
 */
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models.Properties;
using Power = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models.Charts
{
	public class ChartDataLabelWrapper : PositionedChartShapeBase<Power.DataLabel>
	{
		public ChartDataLabelWrapper(Container container, Power.DataLabel shape, int seriesIndex, int dataIndex, SlideIndex slideNumber, string designName) :
			base(container, shape, slideNumber, designName)
		{
			// Example: series 2 and point 5 give the first string, then "2, ", then the second
			// string, then "5)".
			Name = $"{Module.myStr("1")}{seriesIndex}, {Module.myStr("3")}{dataIndex})";
			OutlineStyle = new PpOutlineStyleChartBorderProperty(this, Singleton<OutlineLink>.Instance, Singleton<OutlineChartBorderLink>.Instance);
			// Unlike the axis fill, this fill takes a second link to the label's own `Fill`
			// object, alongside `Format.Fill`.
			FillStyle = new PpFillStyleChartFillProperty(this, Singleton<FillLink>.Instance, Singleton<FillChartFillLink>.Instance);
			TextFrame = new ChartDataLabelTextFrame(this);
			Update();
		}

		protected override IChartShapeDimensionsUpdater DimensionsUpdater => Singleton<ShapeDimensionsUpdater>.Instance;

		/// <summary>
		/// Left, Top, Width and Height are read live from the interop label each time.
		/// </summary>
		public override PointF ShapePosition => new PointF(Shape.Left, Shape.Top);

		public override PointF ShapeSize => new PointF(Shape.Width, Shape.Height);

		public class FillChartFillLink : Singleton<FillChartFillLink>, IPropertyLink
		{
			/// <summary>
			/// Each link does an `as` cast, so a shape of another type gives null and the access
			/// throws.
			/// </summary>
			public object GetTarget(IShape shape) => (shape as ChartDataLabelWrapper).Shape.Fill;
		}

		public class FillLink : Singleton<FillLink>, IPropertyLink
		{
			public object GetTarget(IShape shape) => (shape as ChartDataLabelWrapper).Shape.Format.Fill;
		}

		public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
		{
			public object GetTarget(IShape shape) => (shape as ChartDataLabelWrapper).Shape.Border;
		}

		public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
		{
			public object GetTarget(IShape shape) => (shape as ChartDataLabelWrapper).Shape.Format.Line;
		}
	}
}
