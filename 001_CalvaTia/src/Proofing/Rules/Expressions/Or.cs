/*
 * Succeeds when any child that supports the target evaluates to true, returning that child's own
 * result.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  [ValidateTreeNodeChildrenCount(Min = 2)]
  public class Or : TreeNode, IExpression
  {
    public Or(Container container) : base(container) { }

    public bool Supports(object obj) => Children.Cast<IExpression>().Any(expr => expr.Supports(obj));

    public EvaluationResult Evaluate(object target)
    {
      // Children are tried in order, and evaluation stops at the first success. Unsupported
      // children are skipped, and false is returned when none succeed.
      foreach (var expr in Children.Cast<IExpression>())
      {
        if (expr.Supports(target))
        {
          var result = expr.Evaluate(target);
          if (result.Result)
          {
            return result;
          }
        }
      }
      return new EvaluationResult() { Result = false };
    }
  }
}
