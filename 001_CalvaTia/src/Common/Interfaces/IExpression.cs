using CalvaTia.Common.Processors;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// A condition (or change) evaluated on a target such as a shape or a text run.
	/// </summary>
	public interface IExpression
	{
		/// <summary>
		/// Whether the expression can be evaluated on the given object at all.
		/// </summary>
		bool Supports(object obj);
		EvaluationResult Evaluate(object target);
	}
}
