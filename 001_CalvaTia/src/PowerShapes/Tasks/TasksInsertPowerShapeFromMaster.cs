/*
 * Inserts a copy of a power shape template that already sits in the active presentation's slide
 * master onto the selected slide. The constructor captures the active window, its presentation and
 * the selected slide's shapes, and finds the template by guid. CreateTasks chains these steps:
 * copy-paste into DstShape, consolidation with the active layer, layout, finishing in the window,
 * clipboard clearing and GC. ActiveLayer and DstShape are DocObj holders that every step receives,
 * so a value set by one step is what the later steps read.
 */
using System.Windows.Interop;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Common.Tasks;
using CalvaTia.Library.Index;
using CalvaTia.Library.Tasks;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using MelmeTor.Extensions;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

namespace CalvaTia.PowerShapes.Tasks
{
    public class TasksInsertPowerShapeFromMaster : Base
    {
        public TasksInsertPowerShapeFromMaster(Container container, string guid, int activeLayer) :
            base(container)
        {
            var context = container.ComponentByType<CalvaTia.WindowManagement.WindowManagement>().ActiveWindowContext;
            Window = context.Window;
            Presentation = context.Presentation;
            ActiveLayer = new DocObj<int>(container, activeLayer);
            DstShapes = Window.SelectedSlideShapes();
            // Created without a value; TaskCopyPaste fills it with the pasted range, and the
            // following tasks read it from this same holder.
            DstShape = new DocObj<ShapeRange>(container);
            SrcShape = PowerShapeModel.FindTemplateInMaster(Presentation, guid);
            // Fills the [Inject] PptApi property, which CreateTasks reads for the PowerPoint
            // version.
            Container.ResolveDependencies(this);
        }

        public Shape SrcShape { get; set; }

        public Shapes DstShapes { get; set; }

        public DocumentWindow Window { get; set; }

        public Presentation Presentation { get; set; }

        public DocObj<int> ActiveLayer { get; set; }

        public DocObj<ShapeRange> DstShape { get; set; }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        public Node CreateTasks()
        {
            // A null callback is passed to TaskFinish, so nothing is notified when the insert
            // completes.
            return new Node(Container,
                            new TaskCopyPaste(Container, SrcShape, DstShape, DstShapes),
                            new TaskConsolidatePowerShape(Container, DstShape, ActiveLayer),
                            new TaskLayout(Container, Presentation, DstShape, DstShapes, LayoutHints.Default),
                            new TaskFinish(Container, Window, PptApi.PPTVersion, DstShape, null),
                            new ClearClipboard(Container),
                            new GC(Container));
        }
    }
}
