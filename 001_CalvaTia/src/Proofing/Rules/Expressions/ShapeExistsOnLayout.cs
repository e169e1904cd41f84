/*
 * Checks whether the presentation's layout shapes include a counterpart of the target shape, or of
 * the shape holding a target text run, that satisfies the single child expression, returning the
 * first passing result or a false one.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
	[ValidateTreeNodeChildrenCount(Min = 1, Max = 1)]
	public class ShapeExistsOnLayout : TreeNode, IExpression
	{
		public ShapeExistsOnLayout(Container container) : base(container)
		{
		}

		public bool Supports(object obj)
		{
			return (obj is IShape || obj is TextRun)
				&& Children.Cast<IExpression>().Any(input=>input.Supports(obj));
		}

		public EvaluationResult Evaluate(object target)
		{
			var shape = target as IShape ?? (target as TextRun).TextFrame.Shape;
			var layoutShapes = (shape as TreeNode)
				.ParentOfType<IPresentation>().LayoutShapes
				.Where(i=>i.GetType()==shape.GetType()
					&& (i as IShapeNameMatch)?.IsNameMatch(shape)==true);
			var expression = Children.Cast<IExpression>().Single();
			var evaluationResult=layoutShapes
				.Select(expression.Evaluate)
				.FirstOrDefault(a=>a.Result);
			return evaluationResult ?? new EvaluationResult { Result = false };
		}
	}
}
