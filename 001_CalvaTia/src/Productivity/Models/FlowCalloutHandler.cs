/*
 * Edits a PowerPoint flow: a row of pentagon, chevron or rectangle autoshapes, usually grouped.
 * ShowCallout builds a FlowCallout preset from the current flow, subscribes to its two choosers
 * and shows it without modality. A chooser change either retypes or respaces CurrentFlowShape.
 * HideCallout unsubscribes and clears that shared state, so it must only follow a ShowCallout.
 * AddShape regroups the flow with a new shape, sizes and lines up every child, then respaces them
 * with the gap measured before the shape was added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Alignment.Models;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.UI.ViewManager;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;
using Container = MelmeTor.Model.Container;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.Productivity.Models
{
    public class FlowCalloutHandler : ModelBase
    {
        public FlowCalloutHandler(Container container)
            : base(container)
        {
            // Layout spaces the children with a settable gap, starting at 0. In this class
            // LayoutDistribute is only used to measure the gap a flow already has.
            Layout = new LayoutDistributeResize(new ShapeX(Container), new ShapeX1(Container), new ShapeWidth(Container, true, true), 0f);
            LayoutDistribute = new LayoutDistribute(new ShapeX(Container), new ShapeX1(Container), new ShapeWidth(Container, true, true));
            // Fills the [Inject] ViewRegistry; ShowCallout, HideCallout and IsShown all depend on
            // it.
            Container.ResolveDependencies(this);
        }

        /// <summary>
        /// A new flow's first shape is 1/6.5 of the workspace width, and every shape is 1/6.5 of
        /// its height. For example, a 650 by 390 workspace gives a 100 by 60 shape.
        /// </summary>
        public static readonly float PROPORTION = 6.5f;

        /// <summary>
        /// msoShapeMixed means a pentagon head followed by chevrons. The first entry is the
        /// fallback type used by NextShapeType and FindFlowShapeType.
        /// </summary>
        public static readonly IEnumerable<MsoAutoShapeType> SHAPE_TYPES = new[] { MsoAutoShapeType.msoShapeMixed, MsoAutoShapeType.msoShapeChevron, MsoAutoShapeType.msoShapeRectangle };

        public virtual void ShowCallout(Shape flow, PointF anchor)
        {
            CurrentFlowShape = flow;
            // The type and the gap are read from the flow as it stands, so the callout opens on
            // its current values.
            FlowCallout = new FlowCallout(Container, SHAPE_TYPES, FindFlowShapeType(flow), CalculateGap(flow));

            // HideCallout removes these same handlers; without that, a later callout would still
            // drive the old flow.
            FlowCallout.PptShapeChooser.PropertyChanged += PptShapeChooser_PropertyChanged;
            FlowCallout.LayoutCallout.PptValueChooser.ValuePoints.PropertyChanged += ValuePoints_PropertyChanged;

            Model = new CalloutModel(Container)
            {
                CalloutAnchor = CalloutAnchor.Bottom,
                AnchorPosition = anchor,
                Content = FlowCallout,
                ToolTip = new LocalizedText("CalloutText")
            };

            ViewRegistry.Show(Model, WindowShowMode.ModalityNone);
        }

        public virtual void HideCallout()
        {
            ViewRegistry.HideByModel(Model);

            FlowCallout.PptShapeChooser.PropertyChanged -= PptShapeChooser_PropertyChanged;
            FlowCallout.LayoutCallout.PptValueChooser.ValuePoints.PropertyChanged -= ValuePoints_PropertyChanged;

            Model = null;
            FlowCallout = null;
            CurrentFlowShape = null;
        }

        public virtual void PptShapeChooser_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reads the chooser's ValueT rather than the event args, so any property change
            // reapplies the chosen type.
            ChangeShapeType(CurrentFlowShape, FlowCallout.PptShapeChooser.ValueT);
        }

        public virtual void ValuePoints_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Distribute(CurrentFlowShape, FlowCallout.LayoutCallout.PptValueChooser.ValuePoints.Value);
        }

        /// <summary>
        /// The gap is measured before the new shape joins, so the respaced flow keeps its old
        /// spacing. The flow returned is a new group, and callers must use it in place of the old
        /// reference.
        /// </summary>
        public virtual Shape AddShape(Shape flow, RectF workspace, Shape shape)
        {
            var gap = CalculateGap(flow);

            flow = RegroupFlow(flow, shape);
            PlaceShapes(flow, CalculatePositionAndSize(flow, workspace));
            Distribute(flow, gap);

            CurrentFlowShape = flow;

            return flow;
        }

        public virtual float CalculateGap(Shape flow)
        {
            var converter = Container.Factory.Create<ShapeConverter>(Container);
            var shapes = flow.ReplaceGroupWithChildren();
            // With fewer than two children there is no gap to measure, so the result is 0.
            return flow.IsNotNull() && shapes.Count() > 1 ? LayoutDistribute.CalculateGap(shapes.Select(a => converter.PptToInternal(a))) : 0f;
        }

        /// <summary>
        /// With no flow, the new shape alone becomes the flow.
        /// </summary>
        public virtual Shape RegroupFlow(Shape flow, Shape shape)
        {
            var result = shape;

            if (flow.IsNotNull())
            {
                // The children are collected before ungrouping, because the group reference cannot
                // list them afterwards.
                var shapes = flow.ReplaceGroupWithChildren().Append(shape).ToArray();

                if (flow.IsGroup())
                {
                    flow.Ungroup();
                }

                result = shapes.ShapeRange().Group();
            }

            return result;
        }

        public virtual void PlaceShapes(Shape flow, RectF position)
        {
            var left = position.Left;

            // Every child gets the same size and is laid edge to edge from position.Left;
            // Distribute then applies the gap. For example, with Left 10 and Width 100, the
            // children land at 10, 110 and 210.
            foreach (var shape in flow.ReplaceGroupWithChildren())
            {
                shape.Left = left;
                shape.Top = position.Top;
                shape.Width = position.Width;
                shape.Height = position.Height;

                if (shape.IsSupportingAdjustment())
                {
                    // Sets the first adjustment to 0.25 on each shape that has one, so all
                    // children share one shape profile.
                    shape.Adjustments[1] = 0.25f;
                }

                left += position.Width;
            }
        }

        /// <summary>
        /// The flow passed in already holds the new shape. A single shape starts a flow at the
        /// workspace corner. Otherwise the first child's position is kept. If the flow starts at
        /// the workspace left edge, the workspace width is split among the children; if not, the
        /// flow's own width is. For example, three children in a 900-wide workspace at its left
        /// edge give widths of 300.
        /// </summary>
        public virtual RectF CalculatePositionAndSize(Shape flow, RectF workspace)
        {
            var shapes = flow.ReplaceGroupWithChildren().ToArray();

            float x = shapes.Length == 1 ? workspace.Left : shapes.First().Left;
            float y = shapes.Length == 1 ? workspace.Top : shapes.First().Top;

            float width = shapes.Length == 1 ? workspace.Width / PROPORTION : x.AreEqual(workspace.Left, 1) ? workspace.Width / shapes.Length : flow.Width / shapes.Length;
            float height = workspace.Height / PROPORTION;

            return new RectF(x, y, width, height);
        }

        public virtual void Distribute(Shape flow, float gap)
        {
            var converter = Container.Factory.Create<ShapeConverter>(Container);

            // The gap must be set before Apply, since Apply lays the shapes out with it.
            Layout.SetGap(gap);
            Layout.Apply(flow.ReplaceGroupWithChildren().Select(a => converter.PptToInternal(a)), PptApi.Models.SelectionMode.Multiple);
        }

        /// <summary>
        /// A flow is one type from SHAPE_TYPES, a pentagon alone (taken as a mixed head), or a
        /// pentagon followed only by chevrons. For example, pentagon, chevron, chevron is true;
        /// chevron, pentagon is false because the first child is not the pentagon.
        /// </summary>
        public virtual bool IsFlow(Shape shape)
        {
            var types = shape.ReplaceGroupWithChildren().Select(a => a.AutoShapeType).ToArray();

            // Only one shape type
            if (types.Distinct().Count() == 1)
            {
                return (types.First() == MsoAutoShapeType.msoShapePentagon && SHAPE_TYPES.Contains(MsoAutoShapeType.msoShapeMixed)) || SHAPE_TYPES.Contains(types.First());
            }

            // Pentagon + chevrons
            if (types.Distinct().Count() == 2)
            {
                if (types.First() == MsoAutoShapeType.msoShapePentagon && types.SkipFirst().All(a => a == MsoAutoShapeType.msoShapeChevron))
                {
                    return SHAPE_TYPES.Contains(MsoAutoShapeType.msoShapeMixed);
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// With no flow, the fallback is mixed, so a new flow starts with a pentagon. An existing
        /// mixed flow grows by chevrons, and any other flow grows by its own type.
        /// </summary>
        public virtual MsoAutoShapeType NextShapeType(Shape flow)
        {
            var result = (flow.IsNull()) ? SHAPE_TYPES.First() : FindFlowShapeType(flow);

            if (result == MsoAutoShapeType.msoShapeMixed)
            {
                return (flow.IsNotNull()) ? MsoAutoShapeType.msoShapeChevron : MsoAutoShapeType.msoShapePentagon;
            }

            return result;
        }

        /// <summary>
        /// Falls back to mixed when the children differ in type, or when the flow is one lone
        /// pentagon. Pentagon plus chevrons gives two types, so it also reports mixed.
        /// </summary>
        public virtual MsoAutoShapeType FindFlowShapeType(Shape flow)
        {
            var shapes = flow.ReplaceGroupWithChildren();
            var types = shapes.Select(a => a.AutoShapeType).Distinct();

            var result = SHAPE_TYPES.First();

            if (types.Count() == 1)
            {
                if (types.First() != MsoAutoShapeType.msoShapePentagon || shapes.Count() > 1)
                {
                    result = types.First();
                }
            }

            return result;
        }

        public virtual void ChangeShapeType(Shape flow, MsoAutoShapeType type)
        {
            var shapes = flow.ReplaceGroupWithChildren();

            // Mixed is applied as a pentagon for the first child and chevrons for all the rest.
            if (type == MsoAutoShapeType.msoShapeMixed)
            {
                shapes.First().AutoShapeType = MsoAutoShapeType.msoShapePentagon;
                shapes = shapes.SkipFirst();
                type = MsoAutoShapeType.msoShapeChevron;
            }

            foreach (var shape in shapes)
            {
                shape.AutoShapeType = type;
            }
        }

        public LayoutDistributeResize Layout { get; set; }

        public LayoutDistribute LayoutDistribute { get; set; }

        public CalloutModel Model { get; set; }

        public FlowCallout FlowCallout { get; set; }

        public Shape CurrentFlowShape { get; set; }

        /// <summary>
        /// Queries by model type, not by this handler's Model.
        /// </summary>
        public virtual bool IsShown
        {
            get
            {
                return ViewRegistry.IsShown(typeof(CalloutModel));
            }
        }

        [Inject]
        public ViewRegistry ViewRegistry { get; set; }
    }
}
