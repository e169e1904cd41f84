using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.PowerShapes.Tasks
{
        /// <summary>
        /// Turns the pasted copy of a template into a power shape on the slide: shown, set to the
        /// active layer (none when negative), cut down to its visible layers and tagged as
        /// consolidated. The range then holds the shape that remains.
        /// </summary>
        public class TaskConsolidatePowerShape : Invoke
        {
                public TaskConsolidatePowerShape(Container container, DocObj<ShapeRange> shape, DocObj<int> activeLayer)
                        : base(container, () => Consolidate(container, shape, activeLayer.Value))
                {
                }

                public static void Consolidate(Container container, DocObj<ShapeRange> shape, int activeLayer)
                {
                        var model = new PowerShapeModel(container, shape.Value.Item(1));
                        model.Show();
                        if (activeLayer >= 0)
                                model.Value = activeLayer;
                        shape.Value = model.Consolidate().ShapeRange();
                }
        }
}
