/*
 * Tests whether at least one direct child node of the target satisfies the single child
 * expression.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  [ValidateTreeNodeChildrenCount(Min = 1, Max = 1)]
  public class AnyChild : TreeNode, IExpression
  {
    public AnyChild(Container container)
      : base(container)
    {
    }

    public bool Supports(object obj)
    {
      return Children.Cast<IExpression>().All(x => x.Supports(obj));
    }

    public EvaluationResult Evaluate(object target)
    {
      var expression = Children.Cast<IExpression>().First();
      var collection = (target as TreeNode).Children;
      // If any child of the target is unsupported, the result is false even when other children
      // match.
      if(collection.Any(x => !expression.Supports(x)))
      {
        return new EvaluationResult{Result = false};
      }
      // A target with no children yields false, and no fix is ever offered.
      if (collection.Any(x => expression.Evaluate(x).Result))
      {
        return new EvaluationResult{Result = true};
      }
      return new EvaluationResult{Result = false};
    }
  }
}
