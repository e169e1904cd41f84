/*
 * Lets an expression written for shapes run on text runs: it accepts only TextRun targets and
 * evaluates its one child against the shape owning the run's text frame.
 */
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
	[ValidateTreeNodeChildrenCount(Min = 1, Max = 1)]
	public class TextRunToShape : TreeNode, IExpression
	{
		public TextRunToShape(Container container) : base(container)
		{
		}

		public bool Supports(object obj)
		{
			return obj is TextRun;
		}

		public EvaluationResult Evaluate(object obj)
		{
			var expression = Children.First() as IExpression;
			var shape=(obj as TextRun).TextFrame.Shape;
			return expression.Evaluate(shape);
		}
	}
}
