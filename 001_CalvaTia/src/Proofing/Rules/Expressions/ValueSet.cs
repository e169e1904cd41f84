/*
 * Acts as an action rather than a test: evaluating writes the configured Value to the target's
 * attribute at once and reports success with undo support.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using CalvaTia.Proofing.Rules.Generic;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
	[ValidateTreeNodeChildrenCount(Max=0)]
	public class ValueSet:ValueExpression
	{
		public ValueSet(Container container):base(container)
		{
		}

		public ValueSet(Container container, IAttribute attribute, object value):base(container,attribute,value)
		{
		}

		public override EvaluationResult Evaluate(object target)
		{
			Attribute.Set(target, Value);
			return new EvaluationResult { Result = true, SupportsUndo=true };
		}
	}
}
