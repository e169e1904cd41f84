/*
 * Inverts the result of its single child expression.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  [ValidateTreeNodeChildrenCount(Min = 1, Max = 1)]
  public class Not : TreeNode, IExpression
  {
    public Not(Container container) : base(container) { }

    public bool Supports(object obj) => Children.Cast<IExpression>().Any(expr => expr.Supports(obj));

    public EvaluationResult Evaluate(object target)
    {
      // Only Result is negated. The child's fix, undo support and attribute are dropped, and the
      // child's Supports is not checked here.
      var result = Children.Cast<IExpression>().First().Evaluate(target).Result;

      return new EvaluationResult() { Result = !result };
    }
  }
}
