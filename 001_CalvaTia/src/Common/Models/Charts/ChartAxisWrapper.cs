/*
 * Wraps a PowerPoint chart axis as a positioned chart shape and names it from a `Module.myStr`
 * string plus the axis type. The constructor attaches outline, fill and tick-label text
 * properties, then calls `Update` only after all of them are set. Each nested link casts the shape
 * back to this wrapper and returns the interop object that the property reads.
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
	public class ChartAxisWrapper : PositionedChartShapeBase<Power.Axis>
	{
		public ChartAxisWrapper(Container container, Power.Axis shape, Power.XlAxisType axisType, SlideIndex slideNumber, string designName) :
			base(container, shape, slideNumber, designName)
		{
			// The axis type enum's name is appended as text, so each axis type gives a distinct
			// name.
			Name = $"{Module.myStr("22")}{axisType}";
			// Outline gets two targets: the axis `Format.Line` and its older `Border` object.
			OutlineStyle = new PpOutlineStyleChartBorderProperty(this, Singleton<OutlineLink>.Instance, Singleton<OutlineChartBorderLink>.Instance);
			FillStyle = new PpFillStyleProperty(this, Singleton<FillLink>.Instance);
			TextFrame = new ChartAxisTickLabelsTextFrame(this);
			Update();
		}

		protected override IChartShapeDimensionsUpdater DimensionsUpdater => Singleton<ShapeDimensionsUpdater>.Instance;

		/// <summary>
		/// Position and size both come straight from the interop axis, packed as `PointF` pairs
		/// (Left, Top) and (Width, Height).
		/// </summary>
		public override PointF ShapePosition => new PointF(Shape.Left, Shape.Top);

		public override PointF ShapeSize => new PointF(Shape.Width, Shape.Height);

		public class FillLink : Singleton<FillLink>, IPropertyLink
		{
			/// <summary>
			/// If the shape is not a `ChartAxisWrapper`, the `as` cast yields null and the member
			/// access throws.
			/// </summary>
			public object GetTarget(IShape shape) => (shape as ChartAxisWrapper).Shape.Format.Fill;
		}

		public class OutlineChartBorderLink : Singleton<OutlineChartBorderLink>, IPropertyLink
		{
			public object GetTarget(IShape shape) => (shape as ChartAxisWrapper).Shape.Border;
		}

		public class OutlineLink : Singleton<OutlineLink>, IPropertyLink
		{
			public object GetTarget(IShape shape) => (shape as ChartAxisWrapper).Shape.Format.Line;
		}
	}
}
