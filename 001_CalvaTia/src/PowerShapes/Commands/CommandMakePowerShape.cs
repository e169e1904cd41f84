/*
 * Turns the current selection into a PowerShape by writing tags onto it. A single selected shape
 * is tagged as it is. Several shapes are first centred on the first one, ungrouped one level,
 * named with layer indices and grouped again, and then the new group is tagged. MakePowerShape
 * gives the top shape a fresh PowerShape GUID marked top-level, and gives every child of a group
 * that GUID with the child's own name as its layer. A two-pass garbage collection runs after every
 * execution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Library.Models;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Collections;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PowerShapes.Commands
{
	// Interprets current selection as PowerShape.
	public class CommandMakePowerShape : CommandCustomBase
	{
		public CommandMakePowerShape(Container container) : base(container, new IconId("shape"))
		{
			AfterCommandExecuted += OnAfterCommandExecuted;
		}

		protected override void ExecuteCore(object parameter)
		{
			var shapes = Container.ComponentByType<PptApi.PptApi>().SelectedShapes().ToArray();
			if(shapes.Length == 1)
			{
				MakePowerShape(shapes.First());
			} else if(shapes.Length > 1)
			{
				// The rebuilt group replaces the selected shapes, and its layer indices follow the
				// order in which SelectedShapes returns them.
				var group = PrepareShapes(shapes);
				MakePowerShape(group);
			} else
			{
				throw new System.Exception("Must select a shape or group first");
			}
		}

		public Shape PrepareShapes(IEnumerable<Shape> shapes)
		{
			CenterShapes(shapes);
			return Group(UngroupAndName(shapes));
		}

		public void CenterShapes(IEnumerable<Shape> shapes)
		{
			// Every other shape is moved so its centre matches the first shape's centre; sizes are
			// untouched.
			var reference = shapes.First();
			var refCenterX = reference.CenterX();
			var refCenterY = reference.CenterY();
			foreach(var shape in shapes.Skip(1))
			{
				shape.SetCenterX(refCenterX);
				shape.SetCenterY(refCenterY);
			}
		}

		/// <summary>
		/// Groups are ungrouped one level, and every leaf gets the index of its source shape
		/// appended to its name, so leaves of one group share a layer number. Example: a group then
		/// a shape give leaves " (0)", " (0)", " (1)", read back by PowerShapeModel.
		/// </summary>
		public IEnumerable<Shape> UngroupAndName(IEnumerable<Shape> shapes)
		{
			var results = new List<Shape>();
			var layerIndex = 0;
			foreach(var shape in shapes)
			{
				if(shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup)
				{
					var ungrouped = shape.Ungroup();
					foreach(var leaf in ungrouped.ToEnumerable(false))
					{
						leaf.Name += String.Format(" ({0})", layerIndex);
					}
					results.AddRange(ungrouped.ToEnumerable(false));
				} else
				{
					shape.Name += String.Format(" ({0})", layerIndex);
					results.Add(shape);
				}
				layerIndex += 1;
			}
			return results;
		}

		public Shape Group(IEnumerable<Shape> shapes)
		{
			return shapes.ShapeRange().Group();
		}

		public void MakePowerShape(Shape shape)
		{
			var lib = Tag.Load<LibraryShapeTag>(shape);
			// EnsureGUID is called before saving, so the library tag is stored with a GUID that
			// the group's children will share.
			lib.EnsureGUID();
			lib.Save(shape);

			// Create a new power shape
			var ps = Tag.Load<PowerShapeTag>(shape);
			ps.GUID = System.Guid.NewGuid().ToString();
			ps.IsConsolidated = false;
			ps.IsTopLevel = true;
			// Source and Layer both start as the top shape's own name.
			ps.Source = shape.Name;
			ps.Layer = shape.Name;
			ps.Save(shape);

			// Groups require a new tag for each child.
			if(shape.Type == MsoShapeType.msoGroup)
			{
				foreach(var leaf in shape.GroupItems.ToEnumerable(false))
				{
					// Each leaf receives the group's library tag and a PowerShape tag that shares
					// the group's GUID but is not top-level.
					lib.Save(leaf);
					var child = Tag.Load<PowerShapeTag>(leaf);
					child.GUID = ps.GUID;
					child.IsConsolidated = false;
					child.IsTopLevel = false;
					child.Source = shape.Name;
					child.Layer = leaf.Name;
					child.Save(leaf);
				}
			}
		}

		public void OnAfterCommandExecuted(object sender, EventArgs e)
		{
			Utils.TwoPassGC();
		}
	}
}
