/*
 * Passes when the target's attribute equals the configured Value under the attribute's consistent
 * equality comparer.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using CalvaTia.Proofing.Rules.Generic;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
	[ValidateTreeNodeChildrenCount(Max=0)]
	public class ValueEquals:ValueExpression
	{
		public ValueEquals(Container container):base(container)
		{
		}

		public ValueEquals(Container container, IAttribute attribute, object value):base(container,attribute,value)
		{
		}

		public override EvaluationResult Evaluate(object target)
		{
			var value = Attribute.Get(target);
			var result = new EvaluationResult
			{
				Result = Attribute.ValueEqualityComparerEqualsConsistent.Equals(value, Value),
				Attribute = Attribute
			};
			// Only a failing check on a writable attribute gets a fix, which sets the captured
			// target's attribute to Value and is marked undoable.
			if(!result.Result && !Attribute.IsReadOnly)
			{
				result.SupportsUndo = true;
				result.Fix = ()=>Attribute.Set(target, Value);
			}
			return result;
		}
	}
}
