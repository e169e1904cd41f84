using CalvaTia.Proofing.Nodes;
using MelmeTor.Math;

namespace CalvaTia.Common.Models
{
  public partial class IndicatorWindowModelFactory
  {
    /// <summary>
    /// The same box placed relative to origin (the window's top-left corner) instead of the screen.
    /// </summary>
    private IndicatorRect TransformRect(IndicatorRect r, PointF origin)
    {
      return IndicatorRect.Transform(r, new RectF(r.Rect.Position - origin, r.Rect.Size));
    }
  }
}
