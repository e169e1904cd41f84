/*
 * Fill property for chart elements, reading the fill from a ChartFillFormat reached through a
 * second link, ChartFillLink. Writing still uses the inherited PpFillStyleProperty setters.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi.Extensions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Common.Models.Properties {
public class PpFillStyleChartFillProperty : PpFillStyleProperty {
  #region Constructors
  public PpFillStyleChartFillProperty(IShape shape, IPropertyLink link,
  IPropertyLink chartFillLink)
  : base(shape, link) {
  ChartFillLink = chartFillLink;
  }
  #endregion // Constructors
  public override FillStyle FromFillFormat() {
  var target = ChartFillTarget();
  // Pattern is fixed to msoPatternMixed, transparency to 0, and gradient stops to empty.
  return new FillStyle(ColorFactory.Create(target.ForeColor),
  ColorFactory.Create(target.BackColor),
  target.Visible.ToBool(),target.TextureType,
  MsoPatternType.msoPatternMixed, target.GradientStyle,target.GradientColorType,
  0.0f, GradientStop.Empty());
  }
  private Microsoft.Office.Interop.PowerPoint.ChartFillFormat ChartFillTarget() {
  // A target of any other type gives null through the as cast.
  return ChartFillLink.GetTarget(Shape) as Microsoft.Office.Interop.PowerPoint.ChartFillFormat;
  }
  private IPropertyLink chartFillLink;
  public IPropertyLink ChartFillLink { get { return this.chartFillLink; } private set { this.chartFillLink = value;} }
}
}
