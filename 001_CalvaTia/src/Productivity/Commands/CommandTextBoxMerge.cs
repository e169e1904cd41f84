/*
 * Merges the selected text boxes into one: a copy of the first box is stretched over the bounding
 * area of all of them, filled with their texts joined as paragraphs, and the originals are
 * deleted. Only shapes with a text frame holding non-empty text take part, ordered top to bottom
 * and then left to right, and at least two are needed.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Linq;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace CalvaTia.Productivity.Commands
{
	/// <summary>
	/// Only works for textboxes
	/// </summary>
	public class CommandTextBoxMerge : CommandCustomBase
	{
		/// <summary>
		/// This constructor registers neither the GC handler nor the execute conditions.
		/// </summary>
		public CommandTextBoxMerge() : base(Container.CreateTestContainer()) { }

		public CommandTextBoxMerge(Container container) : base(container, CommandBaseExtensions.IconId<CommandTextBoxMerge>())
		{
			AfterCommandExecuted += (a, b) => { Utils.TwoPassGC(); };
			ExecuteConditions = new SelectedShapesCondition(Container, this).ToScalarArray();
		}

		protected override bool ExecutePrecondition(object value)
		{
			return SelectedTextBoxes().Count() > 1;
		}

		protected override void ExecuteCore(object parameter)
		{
			Shape[] shapes = SelectedTextBoxes();
			float newLeft = shapes.Min(a => a.Left);
			float newTop = shapes.Min(a => a.Top);
			// Example: boxes spanning x 10–110 and 50–110 and y 20–50 and 80–120 give left 10, top
			// 20, width 100 and height 100.
			float width = shapes.Max(a => a.Right()) - newLeft;
			float height = shapes.Max(a => a.Bottom()) - newTop;

			// The duplicate keeps the first box's formatting and must be made before that box is
			// deleted in the loop below.
			ShapeRange newShapes = shapes.First().Duplicate();
			newShapes.Left = newLeft;
			newShapes.Top = newTop;
			newShapes.Width = width;
			newShapes.Height = height;

			var tempText = new System.Text.StringBuilder();
			foreach (Shape shape in shapes)
			{
				if (tempText.Length > 0)
				{
					// A carriage return separates the texts of consecutive boxes as PowerPoint
					// paragraphs.
					tempText.Append('\r');
				}
				tempText.Append(shape.TextFrame.TextRange.Text);
				Container.ComponentByType<PptApi.PptApi>().DeleteShape(shape);
			}
			newShapes.TextFrame.TextRange.Text = tempText.ToString();

			newShapes.Select(MsoTriState.msoFalse);
		}

		private Shape[] SelectedTextBoxes()
		{
			return Container.ComponentByType<PptApi.PptApi>().SelectedShapes()
				.Where(a => (a.HasTextFrame.ToBool()) && !string.IsNullOrEmpty(a.TextFrame.TextRange.Text))
				.OrderBy(a => a.Top).ThenBy(a => a.Left).ToArray();
		}
	}
}
