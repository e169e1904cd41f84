/*
 * Merges the shapes made by the shape generator into the root presentation model through a fixed
 * series of steps held in Actions. Init stores the incoming shapes. The steps set the slide size
 * from the master, clear old placeholder links, and merge master, layout and slide shapes into
 * RootInput by parent kind. CreateOutput then passes on the resulting slide shapes, and Exit
 * releases the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;

using MelmeTor.Application.Localization;
using MelmeTor.Math;
using MelmeTor.Model;

using Container = MelmeTor.Model.Container;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTask1UpdateInput : CheckTaskActions
    {
        public CheckTask1UpdateInput(Container container) : base(container)
        {
            StatusPrefix = new LocalizedText("proof_update_input_children");
            // CreateOutput reads RootInput.SlideShapes, so it is listed after the step that merges
            // the slide shapes.
            Actions = new Action[] {
                CreateSlideSize,
                RemovePlaceholders,
                UpdateMasterShapes,
                UpdateLayoutShapes,
                UpdateSlideShapes,
                UpdateSlideShapesRelationships,
                CreateOutput
            };
        }

        public override void Init(object input)
        {
            base.Init(input);
            Shapes = input as IEnumerable<IShape>;
        }

        public override void Exit()
        {
            base.Exit();
            Shapes = null;
        }

        private void CreateSlideSize()
        {
            var master = CheckContext.Presentation.SlideMaster;
            // The size comes from the master's width and height; Slidespace and Workspace both
            // start at the origin and span that size, so a 960 by 540 master gives both the same
            // 960 by 540 rectangle.
            CheckContext.RootInput.SlideSize = new PointF(master.Width, master.Height);
            CheckContext.RootInput.Slidespace = new RectF(PointF.ZERO, CheckContext.RootInput.SlideSize);
            CheckContext.RootInput.Workspace = new RectF(PointF.ZERO, CheckContext.RootInput.SlideSize);
        }

        private void RemovePlaceholders()
        {
            // Links are cleared on both the new shapes and RootInput's existing children, and the
            // placeholder task later sets them again. Every child must be an IShape for the Cast
            // to succeed.
            foreach (var item in Shapes.Concat(CheckContext.RootInput.Children.Cast<IShape>()))
                item.Placeholder = null;
        }

        private void UpdatePrototypeShapes()
        {
            var all = CheckContext.RootInput.MasterShapes
                .Concat(CheckContext.RootInput.LayoutShapes)
                .Concat(CheckContext.RootInput.SlideShapes);
        }

        private void UpdateShapes(ParentType parent, IEnumerable<IShape> shapes)
        {
            // The first argument holds RootInput's current shapes of one kind, and the second
            // holds the new input shapes with the same ParentType. Shapes is null unless Init
            // received an IEnumerable<IShape>.
            CheckContext.RootInput.UpdateChildShapes(
                shapes.ToArray(),
                Shapes.Where(c => c.ParentType == parent).ToArray());
        }

        private IEnumerable<IShape> Shapes { get; set; }


        private void UpdateMasterShapes() { UpdateShapes(ParentType.Master, CheckContext.RootInput.MasterShapes); }

        private void UpdateLayoutShapes() { UpdateShapes(ParentType.Layout, CheckContext.RootInput.LayoutShapes); }

        private void UpdateSlideShapes() { UpdateShapes(ParentType.Slide, CheckContext.RootInput.SlideShapes); }

        private void UpdateSlideShapesRelationships() { UpdatePrototypeShapes(); }

        /// <summary>
        /// Only slide shapes go on as output; master and layout shapes stay reachable only through
        /// RootInput.
        /// </summary>
        private void CreateOutput() { Output = CheckContext.RootInput.SlideShapes.ToArray(); }
    }
}
