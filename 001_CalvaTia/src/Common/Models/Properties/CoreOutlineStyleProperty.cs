/*
 * Reads and writes a shape's outline through an Office Core LineFormat obtained from the property
 * link. Apply copies an OutlineStyle onto the line, and FromLineFormat builds one back from it.
 * Both handle arrowheads only for shapes that OutlineStyle.CanHaveArrowheads accepts.
 */
using Core = Microsoft.Office.Core;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
namespace CalvaTia.Common.Models.Properties
{
	public class CoreOutlineStyleProperty : OutlineStylePropertyBase
	{
		public CoreOutlineStyleProperty(IShape shape, IPropertyLink link)
			: base(shape, link)
		{
		}
		public override void SetVisibility(System.Boolean isVisible)
		{
			GetLineFormat().Visible = isVisible.ToTriState();
		}
		public override void Apply(OutlineStyle value)
		{
			var line = GetLineFormat();
			line.Weight = value.Weight;
			line.DashStyle = value.DashStyle;
			// Arrowheads are written only when the style has them and the shape allows them;
			// otherwise the line keeps its current arrowheads.
			if (Utils.IsNotNull(value.ArrowStyle) && OutlineStyle.CanHaveArrowheads(Shape)) {
				ApplyArrowStyle(line, value.ArrowStyle);
			}
			line.Transparency = value.Transparency;
			value.Color.Apply(line.ForeColor);
			// Last, as weight and colour make the line visible again.
			line.Visible = value.Visible.ToTriState();
		}
		public override OutlineStyle FromLineFormat()
		{
			var line = GetLineFormat();
			return new OutlineStyle(ColorFactory.Create((line.ForeColor)),line.Weight,line.DashStyle,CreateArrowStyle(line),line.Visible.ToBool(),line.Transparency);
		}
		private LineArrowStyle CreateArrowStyle(Core.LineFormat line)
		{
			// Mixed at both ends counts as no arrow style and gives null; if only one end is
			// mixed, the style is still built with both ends' values.
			if (OutlineStyle.CanHaveArrowheads(Shape) && (line.BeginArrowheadStyle != Core.MsoArrowheadStyle.msoArrowheadStyleMixed || line.EndArrowheadStyle != Core.MsoArrowheadStyle.msoArrowheadStyleMixed)) {
				return new LineArrowStyle(line.BeginArrowheadStyle,line.BeginArrowheadWidth,line.BeginArrowheadLength,line.EndArrowheadStyle,line.EndArrowheadWidth,line.EndArrowheadLength);
			}
			return null;
		}
		private static void ApplyArrowStyle(Core.LineFormat line, LineArrowStyle arrowStyle)
		{
			// All six begin and end settings (style, width and length) are copied together from
			// the one LineArrowStyle.
			line.BeginArrowheadStyle = arrowStyle.BeginArrowheadStyle;
			line.BeginArrowheadWidth = arrowStyle.BeginArrowheadWidth;
			line.BeginArrowheadLength = arrowStyle.BeginArrowheadLength;
			line.EndArrowheadStyle = arrowStyle.EndArrowheadStyle;
			line.EndArrowheadWidth = arrowStyle.EndArrowheadWidth;
			line.EndArrowheadLength = arrowStyle.EndArrowheadLength;
		}
		private Core.LineFormat GetLineFormat()
		{
			// The as-cast yields null if the link's target is another type.
			return Link.GetTarget(Shape) as Core.LineFormat;
		}
	}
}
