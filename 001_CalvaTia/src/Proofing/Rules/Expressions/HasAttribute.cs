/*
 * Reports whether a single attribute is present on the target, accepting every object and taking
 * no child nodes.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  [ValidateTreeNodeChildrenCount(Max = 0)]
  public class HasAttribute : DefaultAttributeExpression
  {
    public HasAttribute(Container container) : base(container) { }

    public HasAttribute(Container container, IAttribute attribute) : base(container, attribute) { }

    public override bool Supports(object obj) => true;

    public override EvaluationResult Evaluate(object target)
    {
      // The result is Attribute.Has alone; no fix or undo is offered.
      return new EvaluationResult() { Result = Attribute.Has(target) };
    }
  }
}
