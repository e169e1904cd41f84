/*
 * Base for chart text frames that build text runs from `TextRange2` ranges. It rewrites certain
 * font names to the chart font's real name, which each subclass supplies through `ChartFont`.
 */
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Patterns;
using Office = Microsoft.Office.Core;
using Power = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models.Charts
{
	public abstract class ChartFontTextFrameBase : TextFrameWrapper
	{
		protected ChartFontTextFrameBase(IShape parent, Power.TextFrame2 target) : base(parent, target) { }

		protected abstract Power.ChartFont ChartFont { get; }

		protected override TextRun CreateTextRun(Office.TextRange2 textRange, bool createColor, bool createBullet)
		{
			// `TextRange2.Start` is 1-based, so subtracting 1 makes the run offset 0-based; a
			// range starting at 1 begins at 0.
			return new TextRun(null, this, new Range<int>(textRange.Start - 1, textRange.Length),
				FontFormat.FromTextRange2(textRange, createColor, createBullet, a =>
			{
				// A font name starting with the `Module.myStr` prefix is replaced by the chart
				// font's name, read late-bound; any other name passes through unchanged.
				if (a.StartsWith(Module.myStr("21")))
				{
					return (string)ChartFont.ToDynamic().Name;
				}

				return a;
			}));
		}
	}
}
