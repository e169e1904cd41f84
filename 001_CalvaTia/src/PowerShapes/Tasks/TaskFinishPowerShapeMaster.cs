using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PowerShapes.Models;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace CalvaTia.PowerShapes.Tasks
{
    /// <summary>
    /// Used as a step in the insert pipeline, taking the container, the destination presentation,
    /// the copy pasted into the slide master and the active layer.
    /// </summary>
    public class TaskFinishPowerShapeMaster : Invoke
    {
        public TaskFinishPowerShapeMaster(Container container, Presentation presentation, DocObj<ShapeRange> masterShape, DocObj<int> activeLayer)
            : base(container, () => Finish(container, masterShape.Value.Item(1), activeLayer.Value))
        {
            Presentation = presentation;
        }

        public Presentation Presentation { get; private set; }

        /// <summary>
        /// Tags the master copy and its layers as a power shape template, sets it to the active
        /// layer (none when negative) and hides it: it is the cache that later state changes copy
        /// from.
        /// </summary>
        public static void Finish(Container container, Shape shape, int activeLayer)
        {
            new PowerShapeModel(container, shape, false).ConsolidateNames();
            var model = new PowerShapeModel(container, shape);
            if (activeLayer >= 0)
                model.Value = activeLayer;
            model.Hide();
        }
    }
}
