/*
 * Builds an indicator window model for the first output node found under a selected tree node.
 * Create gathers that node's screen indicators and converts each rectangle's corners with the
 * stored converter. It places the window at the top-left of the rectangles' union, then transforms
 * the rectangles again against that position. Labels are added only when the rectangles span more
 * than one slide. Create stores the converter that TransformRect later reads, so the transform
 * helpers rely on Create running first.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.Proofing.Nodes;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;

namespace CalvaTia.Common.Models
{
  public partial class IndicatorWindowModelFactory
  {
    private static readonly PointF rect_spacing = new PointF(10, 10);
    private static readonly PointF label_position_offset = new PointF(0f, IndicatorLabel.HEIGHT - IndicatorLabel.HEIGHT_OFFSET);
    private IConverter<PointF, PointF> pptToScreenConverter;

    public IndicatorWindowModelFactory()
    {
    }

    public IndicatorWindowModel Create(TreeNode selectedNode, IConverter<PointF, PointF> pptToScreenConverter)
    {
      // Stays null when the selected subtree has no OutputNode or that node yields no indicators.
      IndicatorWindowModel result = null;
      PptToScreenConverter = pptToScreenConverter;

      OutputNode outputNode = selectedNode.AllNodes().OfType<OutputNode>().FirstOrDefault();
      if (outputNode.IsNotNull())
      {
        ScreenIndicator[] screenIndicators = outputNode.CreateIndicators().ToArray().OptimizeIndicatorRects().ToArray();
        if (screenIndicators.Any())
        {
          result = CreateModel(outputNode);

          IEnumerable<IndicatorRect> rects = GetIndicatorRects(outputNode.Container, screenIndicators, result.IsFixed);

          result.ScreenRectangles = TransformRects(rects).ToArray();
          // GetPositon folds the rectangles with RectF.Union, so it needs at least one; the Any
          // check above guarantees that.
          result.WindowPosition = GetPositon(result.ScreenRectangles);

          IEnumerable<IndicatorRect> indicatorRects = TransformRects(result.ScreenRectangles, result.WindowPosition);
          result.Items.AddRange(indicatorRects);

          // indicatorRects is an array, so enumerating it here and again in GetIndicatorLabels
          // sees the same items.
          if (IsMultiSlideOutput(indicatorRects))
            result.Items.AddRange(GetIndicatorLabels(indicatorRects));
        }
      }
      return result;
    }

    private IndicatorWindowModel CreateModel(OutputNode outputNode)
    {
      IndicatorWindowModel result = new IndicatorWindowModel(outputNode.Container);
      // Each step that fails to match carries the fallback through, so IsFixed is true only when a
      // WarningNode is reached whose state is Finalized or Processed.
      result.IsFixed = outputNode
        .If(n => n.IsA<WarningNode, TaskChildNode>())
        .Select(n => n.ThisOrParentOfType<WarningNode>(), (WarningNode)null)
        .IfNotNull()
        .If(w => w.State.Value.EqualsAny(TaskState.Finalized, TaskState.Processed))
        .Select(w => true, false);
      return result;
    }

    private static IEnumerable<IndicatorRect> GetIndicatorRects(Container container, IEnumerable<ScreenIndicator> screenIndicators, bool isFixed)
    {
      return screenIndicators.Select(i => new IndicatorRect(container, i, isFixed)).ToArray();
    }

    private static IEnumerable<IndicatorLabel> GetIndicatorLabels(IEnumerable<IndicatorRect> rects)
    {
      // Only the two non-highlighted states get labels. Each label sits IndicatorLabel.HEIGHT -
      // HEIGHT_OFFSET above its rectangle's position.
      return rects.Where(r => r.State == IndicatorState.NonHighlighted || r.State == IndicatorState.NonHighlightedMaster).Select(r => new IndicatorLabel(r.Container, r.Rect.Position - label_position_offset, r));
    }

    private IEnumerable<IndicatorRect> TransformRects(IEnumerable<IndicatorRect> rects, PointF origin)
    {
      // OrderBy is stable, so rectangles with equal State keep their input order.
      return rects.Select(r => TransformRect(r, origin)).OrderBy(r => r.State).ToArray();
    }

    private IEnumerable<IndicatorRect> TransformRects(IEnumerable<IndicatorRect> rects)
    {
      return rects.Select(r => TransformRect(r));
    }

    private IndicatorRect TransformRect(IndicatorRect r)
    {
      return IndicatorRect.Transform(r, TransformRect(r.Rect));
    }

    private RectF TransformRect(RectF rect)
    {
      PointF ptpos = pptToScreenConverter.Convert(rect.Position);
      PointF ptsize = pptToScreenConverter.Convert(rect.Position + rect.Size);
      // Size is the difference of the two converted corners. For example, corners converting to
      // (5, 5) and (8, 20) give a 3 by 15 rectangle before RectF.EnsureMinimumSize is applied with
      // rect_spacing.
      return RectF.EnsureMinimumSize(new RectF(ptpos.X, ptpos.Y, ptsize.X - ptpos.X, ptsize.Y - ptpos.Y), rect_spacing);
    }

    private static PointF GetPositon(IEnumerable<IndicatorRect> rects)
    {
      // The window top is lifted by one full label height above the union. A union at (100, 200)
      // puts the window at (100, 200 - HEIGHT).
      return rects.Select(r => r.Rect).Aggregate(RectF.Union).Position - new PointF(0, (float)IndicatorLabel.HEIGHT);
    }

    private static bool IsMultiSlideOutput(IEnumerable<IndicatorRect> indicatorRects)
    {
      // True only when at least two distinct slide numbers appear.
      return indicatorRects.Select(r => r.SlideNumber).Distinct().Count() > 1;
    }

    public IConverter<PointF, PointF> PptToScreenConverter
    {
      get { return pptToScreenConverter; }
      set { pptToScreenConverter = value; }
    }
  }
}
