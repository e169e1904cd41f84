/*
 * Evaluates its single child against the enclosing shape instead of the object itself: either a
 * text run's shape, or the parent of a shape nested inside another shape.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  [ValidateTreeNodeChildrenCount(Min = 1, Max = 1)]
  public class ParentShape : TreeNode, IExpression
  {
    public ParentShape(Container container) : base(container) { }

    public bool Supports(object obj) => (obj is TextRun) || (obj is IShape && (obj as TreeNode).Parent is IShape);

    public EvaluationResult Evaluate(object obj)
    {
      // Any other object, such as a shape whose parent is not a shape, yields false without
      // evaluating the child.
      if (Supports(obj))
      {
        var expr = Children.Cast<IExpression>().First();
        if (obj is TextRun)
        {
          return expr.Evaluate((obj as TextRun).TextFrame.Shape);
        }
        else if (obj is IShape)
        {
          return expr.Evaluate((obj as TreeNode).Parent);
        }
      }

      return new EvaluationResult() { Result = false };
    }
  }
}
