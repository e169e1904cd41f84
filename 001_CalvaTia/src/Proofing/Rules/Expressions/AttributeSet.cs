/*
 * Turns the attribute comparison into an unconditional assignment: any available fix is applied at
 * once, and the result always reports success.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  public class AttributeSet : AttributeEquals
  {
    public AttributeSet(Container container) : base(container) { }

    public AttributeSet(Container container, IAttribute attribute0, IAttribute attribute1)
      : base(container, attribute0, attribute1) { }
    
    public override EvaluationResult Evaluate(object target)
    {
      // A shape target is refreshed before the base comparison reads its attributes.
      if (target is IShape)
      {
        (target as IShape).Update();
      }

      var evaluationResult = base.Evaluate(target);
      if (!evaluationResult.Result && evaluationResult.Fix.IsNotNull())
      {
        evaluationResult.Fix();
      }

      // A read-only mismatch still returns true, and the base result's attribute and undo flag are
      // not passed on.
      return new EvaluationResult() { Result = true };
    }
  }
}
