/*
 * Checks whether the presentation's slide shapes include a counterpart of the target shape, or of
 * the shape that owns a target text run, for which the single child expression passes.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
	[ValidateTreeNodeChildrenCount(Min = 1, Max = 1)]
	public class ShapeExistsOnSlide : TreeNode, IExpression
	{
		public ShapeExistsOnSlide(Container container) : base(container)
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
			var slideShapes = (shape as TreeNode)
				.ParentOfType<IPresentation>().SlideShapes
				.Where(i => i.GetType()==shape.GetType()
					&& (i as IShapeNameMatch)?.IsNameMatch(shape) == true);
			var expression=Children.Cast<IExpression>().Single();
			var evaluationResult=slideShapes
				.Select(expression.Evaluate)
				.FirstOrDefault(a=>a.Result);
			return evaluationResult ?? new EvaluationResult { Result = false };
		}
	}
}
