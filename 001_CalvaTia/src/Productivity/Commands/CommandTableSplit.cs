/*
 * Splits each selected PowerPoint table into separate text boxes, one per cell, placed at the
 * cell's position and size. Each new box receives the cell's text, margins, fill, outline, font
 * color, font name and size, and emphasis through the attribute list built in the constructor; the
 * table shape is deleted afterwards. The selection is filtered to tables and re-read on every
 * call, so the precondition and the execution each see the current selection.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Linq;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Commands
{
	/// <summary>
	/// Works only on Powerpoint tables.
	/// </summary>
	public class CommandTableSplit : CommandCustomBase
	{
		/// <summary>
		/// Attribute copiers, applied in constructor order to every cell.
		/// </summary>
		private IAttribute[] _attributes;

		public CommandTableSplit() : this(Container.CreateTestContainer()) { }

		public CommandTableSplit(Container container) : base(container, CommandBaseExtensions.IconId<CommandTableSplit>())
		{
			AddAttributes(new ShapeText(container),
				new ShapeMargins(container),
				new ShapeFillStyle(container),
				new ShapeOutline(container),
				new ShapeFontColor(container),
				new ShapeFontNameSize(container),
				new ShapeFontEmphasis(container));
			// Utils.TwoPassGC runs after every execution of this command.
			AfterCommandExecuted += (a, b) => { Utils.TwoPassGC(); };

			ExecuteConditions = new SelectedShapesCondition(Container, this).ToScalarArray();
		}

		protected override bool ExecutePrecondition(object value)
		{
			// False when no table is selected, so a selection holding only other shape types does
			// nothing.
			return SelectedShapeWrappers().Count() > 0;
		}

		protected override void ExecuteCore(object parameter)
		{
			foreach (ShapeWrapper tableWrapped in SelectedShapeWrappers())
			{
				Slide slide = tableWrapped.Slide;

				foreach (IShape cell in tableWrapped.Shapes)
				{
					IShape textBoxNew = AddTextBox(slide, cell);
					SetAttributes(cell, textBoxNew);
				}

				// The table is deleted only after all of its cells have been read and copied.
				Container.ComponentByType<PptApi.PptApi>().DeleteShape(tableWrapped.UnderlyingObject as Shape);
			}
		}

		private ShapeWrapper[] SelectedShapeWrappers()
		{
			return Container.ComponentByType<PptApi.PptApi>().SelectedShapes()
				.Where(a => a.IsOfType(MsoShapeType.msoTable))
				.Select(CreateShape).ToArray();
		}

		private IShape AddTextBox(Slide slide, IShape cell)
		{
			Shape textBox = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, cell.Position.X, cell.Position.Y, cell.Size.X, cell.Size.Y);
			// Turning off autosize keeps the box at the cell's dimensions instead of resizing it
			// to its text.
			textBox.TextFrame2.AutoSize = MsoAutoSize.msoAutoSizeNone;
			return new ShapeWrapper(Container, textBox, slide, null, null, ParentType.Slide, false);
		}

		private void SetAttributes(IShape a, IShape b)
		{
			foreach (var attribute in Attributes())
			{
				// Each value is read from the cell and written to the box, and pending changes are
				// flushed with Update before the next attribute is applied.
				attribute.Set(b, attribute.Get(a));
				if (b.IsDirty())
					b.Update();
			}
		}

		private IAttribute[] Attributes()
		{
			return _attributes;
		}

		private void AddAttributes(params IAttribute[] attributes)
		{
			_attributes = attributes;
		}

		private ShapeWrapper CreateShape(Shape shape)
		{
			return new ShapeWrapper(Container, shape, shape.Slide(), null, null, ParentType.Slide, false);
		}
	}
}
