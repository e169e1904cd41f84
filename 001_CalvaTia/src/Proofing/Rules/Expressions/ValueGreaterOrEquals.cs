/*
 * Passes when the attribute's ValueComparer ranks the target's value at or above the configured
 * Value; a compare result of 0 or 1 passes and -1 fails.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using CalvaTia.Proofing.Rules.Generic;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
	[ValidateTreeNodeChildrenCount(Max=0)]
	public class ValueGreaterOrEquals:ValueExpression
	{
		public ValueGreaterOrEquals(Container container):base(container)
		{
		}

		public ValueGreaterOrEquals(Container container, IAttribute attribute, object value):base(container,attribute,value)
		{
		}

		public override EvaluationResult Evaluate(object target)
		{
			var value = Attribute.Get(target);
			var result = new EvaluationResult
			{
				Result = Attribute.ValueComparer.Compare(value, Value) >= 0,
				Attribute = Attribute
			};
			// For a failing writable attribute, the fix sets the value to exactly the bound Value,
			// not above it, and supports undo.
			if (!result.Result && !Attribute.IsReadOnly)
			{
				result.SupportsUndo = true;
				result.Fix = () => Attribute.Set(target, Value);
			}
			return result;
		}
	}
}
