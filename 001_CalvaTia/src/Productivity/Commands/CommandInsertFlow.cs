/*
 * Adds a step to a flow shape on the active slide and shows a callout next to it.
 * FlowCalloutHandler recognises flows, picks the next shape type and owns the callout. After each
 * run, HideCallout listens to selection changes and closes the callout once the flow is no longer
 * selected, then unsubscribes itself.
 */
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Common.Workspace;
using CalvaTia.Productivity.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Commands
{
	public class CommandInsertFlow: CommandCustomBase
	{
		public CommandInsertFlow(Container container)
			: base(container, new IconId(Constants.ICONS_FILE, 7))
		{
			ExecuteConditions = new[] { new ActiveWindowContextCondition(Container) };
			FlowCalloutHandler = new FlowCalloutHandler(Container);
			// Runs after the handler is created and injects PptApi, which every later step uses.
			Container.ResolveDependencies(this);
		}

		protected override void ExecuteCore(object value)
		{
			// Opens an undo entry named after the command so the whole insertion can be undone as
			// one step.
			PptApi.StartUndo(Title.ToString());
			var shapes = PptApi.ActiveViewShapes();
			var flow = FindFlow();
			var shapeType = FlowCalloutHandler.NextShapeType(flow);
			flow = AddShapeIfNeeded(shapes, flow, shapeType);
			shapes.SelectAll();
			ShowCalloutIfNeeded(flow);
			// Kept so HideCallout can tell whether the flow is still selected after later
			// selection changes.
			SelectedFlowId = flow.Id;
			flow.Select();
		}

		public virtual Shape FindFlow()
		{
			var result = PptApi.SelectedShapes().FirstOrDefault(it => FlowCalloutHandler.IsFlow(it));
			// A flow shape inside a group is replaced by its group, so the whole group is treated
			// as the flow.
			return result.IsNotNull() && result.IsInGroup() ? result.ParentGroup : result;
		}

		public virtual Shape AddShapeIfNeeded(Shapes shapes, Shape flow, MsoAutoShapeType type)
		{
			// A new shape is added when no flow is selected or when the callout is already open
			// from an earlier run.
			if(flow.IsNull() || FlowCalloutHandler.IsShown)
			{
				var body = Container.Factory.Create<WorkspaceExtractorBodyPlaceholder>().Extract(PptApi.Application.ActivePresentation, PptApi.SelectedSlide(false));
				var shape = CreateShape(shapes, type);
				flow = FlowCalloutHandler.AddShape(flow, body, shape);
			}
			return flow;
		}

		public virtual Shape CreateShape(Shapes shapes, MsoAutoShapeType type)
		{
			// Created with zero size; placement and size are left to FlowCalloutHandler.AddShape.
			return shapes.AddShape(type, 0, 0, 0, 0);
		}

		public virtual void ShowCalloutIfNeeded(Shape flow)
		{
			if(!FlowCalloutHandler.IsShown)
			{
				// The flow's top-left corner is converted from slide points to screen coordinates
				// to place the callout.
				var pos = new PptToScreenConverter(PptApi).Convert(new PointF(flow.Left, flow.Top));
				FlowCalloutHandler.ShowCallout(flow, pos);
				PptApi.SelectedShapesChange += HideCallout;
			}
		}

		public void HideCallout(object sender, System.EventArgs e)
		{
			// Closes when no flow is selected or the remembered flow id has left the selection.
			// Removing the handler means it fires for only one close per callout shown.
			if(FindFlow().IsNull() || !PptApi.SelectedShapesCache.SelectedShapesIds.Contains(SelectedFlowId))
			{
				if(FlowCalloutHandler.IsShown)
					FlowCalloutHandler.HideCallout();
				PptApi.SelectedShapesChange -= HideCallout;
			}
		}

		public int SelectedFlowId { get; set; }

		public FlowCalloutHandler FlowCalloutHandler { get; set; }

		[Inject] public PptApi.PptApi PptApi { get; set; }
	}
}
