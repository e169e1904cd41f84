/*
 * Logical conjunction of two or more child expressions in a rule tree, merging the children's
 * fixes into one.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  [ValidateTreeNodeChildrenCount(Min = 2)]
  public class And : TreeNode, IExpression
  {
    public And(Container container)
      : base(container)
    {
    }

    public And(Container container, params IExpression[] expressions)
      : base(container)
    {
      AddNodeRange(expressions.Cast<TreeNode>());
    }

    public bool Supports(object obj)
    {
      return Children.Cast<IExpression>().All(x => x.Supports(obj));
    }

    public EvaluationResult Evaluate(object target)
    {
      // If any child cannot handle the target, the result is a plain false with no fix.
      if(Children.Cast<IExpression>().Any(x => !x.Supports(target)))
      {
        return new EvaluationResult{Result = false};
      }
      // Every child is evaluated up front into an array, so the Fix closure reuses these results
      // instead of evaluating again.
      var evaluations = Children.Cast<IExpression>().Select(x => x.Evaluate(target)).ToArray();
      if (evaluations.All(x => x.Result))
      {
        return new EvaluationResult{Result = true};
      }
      // A single child's result is passed through unchanged, keeping its own fix and attribute.
      if (evaluations.Count() == 1)
      {
        return evaluations.First();
      }
      // Example: child A true, child B false with a fix. The combined result is false, its Fix
      // runs only B's fix, and SupportsUndo is true exactly when B supports undo.
      return new EvaluationResult
               {Result = false, Fix = () =>
                 {
                   foreach (var evaluation in evaluations.Where(x => !x.Result && x.Fix != null))
                   {
                     evaluation.Fix();
                   }
                 }, SupportsUndo = evaluations.Where(x => !x.Result).Any(x => x.SupportsUndo),};
    }
  }
}
