/*
 * Inserts a power shape from a given source shape in two stages. First the source is pasted into
 * the destination presentation's slide master and finished there as the template copy. That copy
 * is then pasted onto the selected slide. DstShape0 holds the master copy and DstShape1 the slide
 * copy. Both, like ActiveLayer, are DocObj holders shared by the tasks, because their values only
 * exist once earlier tasks have run. The destination window, presentation and slide shapes are
 * taken from the active window context at construction. OnFinished is handed to the final
 * TaskFinish step.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Tasks;
using CalvaTia.Library.Tasks;
using CalvaTia.Library.Index;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using MelmeTor.Extensions;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace CalvaTia.PowerShapes.Tasks
{
    public class TasksInsertPowerShapeFromShape : Base
    {
        /// <summary>
        /// Leaves every property unset, so they must all be assigned before CreateTasks is called.
        /// </summary>
        public TasksInsertPowerShapeFromShape(Container container)
            : base(container)
        {
        }

        public TasksInsertPowerShapeFromShape(Container container, Shape shape, int activeLayer, Action<ShapeRange> onFinished) :
            base(container)
        {
            DstShape0 = new DocObj<ShapeRange>(container);
            DstShape1 = new DocObj<ShapeRange>(container);
            ActiveLayer = new DocObj<int>(container, activeLayer);

            Container = container;
            OnFinished = onFinished;
            SrcShape = shape;
            var context = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;
            DstPresentation = context.Presentation;
            DstWindow = context.Window;
            DstShapes = DstWindow.SelectedSlideShapes();
            Container.ResolveDependencies(this);
        }

        public Shape SrcShape { get; set; }

        public DocumentWindow DstWindow { get; set; }

        public Presentation DstPresentation { get; set; }

        public Shapes DstShapes { get; set; }

        public DocObj<ShapeRange> DstShape0 { get; set; }

        public DocObj<ShapeRange> DstShape1 { get; set; }

        public DocObj<int> ActiveLayer { get; set; }

        public Action<ShapeRange> OnFinished { get; set; }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        /// <summary>
        /// The slide copy is pasted from DstShape0, the finished master copy, and not from
        /// SrcShape, so it starts from the consolidated names that TaskFinishPowerShapeMaster gave
        /// the template. It is then consolidated again with ActiveLayer. Virtual, so a subclass can
        /// build a different task chain.
        /// </summary>
        public virtual TaskBase CreateTasks()
        {
            return new Node(Container,
                            new TaskDeletePowerShapeMaster(Container, DstPresentation, SrcShape.Name),
                            new TaskCopyPaste(Container, SrcShape, DstShape0, DstPresentation.SlideMaster.Shapes),
                            new TaskFinishPowerShapeMaster(Container, DstPresentation, DstShape0, ActiveLayer),
                            new TaskCopyPaste(Container, DstShape0, DstShape1, DstShapes),
                            new TaskConsolidatePowerShape(Container, DstShape1, ActiveLayer),
                            new TaskLayout(Container, DstPresentation, DstShape1, DstShapes, LayoutHints.Default),
                            new TaskFinish(Container, DstWindow, PptApi.PPTVersion, DstShape1, OnFinished),
                            new ClearClipboard(Container),
                            new MelmeTor.Threading.Tasks.GC(Container));
        }
    }
}
