/*
 * Evaluates an if/then/else built from two or three child expressions. The second child runs when
 * the first succeeds, and the optional third runs otherwise.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  [ValidateTreeNodeChildrenCount(Min = 2, Max = 3)]
  public class Conditional : TreeNode, IExpression
  {
    public Conditional(Container container) : base(container) { }

    public bool Supports(object obj) => Children.Cast<IExpression>().All(expr => expr.Supports(obj));

    public EvaluationResult Evaluate(object target)
    {
      // If any child, including a branch that would not run, does not support the target, the
      // whole conditional returns false without evaluating anything.
      if (Children.Cast<IExpression>().Any(expr => !expr.Supports(target)))
      {
        return new EvaluationResult() { Result = false };
      }

      var ifExpr = Children.Cast<IExpression>().First();
      var thenExpr = Children.Cast<IExpression>().Second();
      var elseExpr = Children.Cast<IExpression>().ElementAtOrDefault(2);

      if (ifExpr.Evaluate(target).Result)
      {
        return thenExpr.Evaluate(target);
      }
      else if (elseExpr.IsNotNull())
      {
        return elseExpr.Evaluate(target);
      }

      // With a false condition and no third child, the conditional passes.
      return new EvaluationResult() { Result = true };
    }
  }
}
