/*
 * Reads and writes a shape's fill through an Office Core FillFormat obtained from the property
 * link. Each setter fetches the format again, sets the fill kind first and then applies the
 * colours. FromFillFormat captures the current format's colours, visibility, texture, pattern,
 * gradient, transparency and stops into a FillStyle.
 */
using Core = Microsoft.Office.Core;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Extensions;
using Bool = System.Boolean;
namespace CalvaTia.Common.Models.Properties
{
	public class CoreFillStyleProperty : FillStylePropertyBase
	{
		public CoreFillStyleProperty(IShape shape, IPropertyLink link)
			: base(shape, link)
		{
		}
		public override void SetVisibility(Bool isVisible)
		{
			GetFillFormat().Visible = isVisible.ToTriState();
		}
		public override void SetTransparency(float value)
		{
			GetFillFormat().Transparency = value;
		}
		public override void SetSolidFill(FillStyle fillStyle)
		{
			var fill = GetFillFormat();
			fill.Solid();
			fillStyle.ForeColor.Apply(fill.ForeColor);
		}
		public override void SetPatternFill(FillStyle fillStyle)
		{
			var fill = GetFillFormat();
			fill.Patterned(fillStyle.PatternType);
			fillStyle.ForeColor.Apply(fill.ForeColor);
			fillStyle.BackColor.Apply(fill.BackColor);
		}
		public override void SetGradientFill(FillStyle fillStyle)
		{
			var fill = GetFillFormat();
			// The gradient variant is 1 in every case. A multi-colour gradient starts as
			// two-colour and then has its stops copied from the style. A colour type matching no
			// case leaves the fill kind unchanged, but the colours below are still applied.
			switch(fillStyle.GradientColorType) {
				case Core.MsoGradientColorType.msoGradientOneColor:
					fill.OneColorGradient(fillStyle.GradientStyle, 1, 0.0F);
				break;
				case Core.MsoGradientColorType.msoGradientTwoColors:
					fill.TwoColorGradient(fillStyle.GradientStyle, 1);
				break;
				case Core.MsoGradientColorType.msoGradientMultiColor:
					fill.TwoColorGradient(fillStyle.GradientStyle, 1);
					GradientStop.Apply(fillStyle.GradientStops, fill.GradientStops);
				break;
			}
			fillStyle.ForeColor.Apply(fill.ForeColor);
			fillStyle.BackColor.Apply(fill.BackColor);
		}
		public override FillStyle FromFillFormat()
		{
			var fill = GetFillFormat();
			return new FillStyle(ColorFactory.Create((fill.ForeColor)),ColorFactory.Create((fill.BackColor)),fill.Visible == Core.MsoTriState.msoTrue,fill.TextureType,fill.Pattern,fill.GradientStyle,fill.GradientColorType,fill.Transparency,GradientStop.Create(fill));
		}
		private Core.FillFormat GetFillFormat()
		{
			// The as-cast yields null if the link's target is another type.
			return Link.GetTarget(Shape) as Core.FillFormat;
		}
	}
}
