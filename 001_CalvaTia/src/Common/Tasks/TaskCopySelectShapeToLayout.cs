using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Common.Tasks
{
    /// <summary>
    /// Copies into the layout, shows the layout and then selects the shapes that were pasted; this
    /// order is needed because dst is filled by the copy and the host selects only on the shown sheet.
    /// </summary>
    public class TaskCopySelectShapeToLayout : Node
    {
        public TaskCopySelectShapeToLayout(Container container, DocObj<Microsoft.Office.Interop.PowerPoint.ShapeRange> src, DocObj<Microsoft.Office.Interop.PowerPoint.ShapeRange> dst, DocObj<Microsoft.Office.Interop.PowerPoint.CustomLayout> target)
            : base(container)
        {
            AddNode(new TaskCopyPaste(container, src, dst, target));
            AddNode(new Invoke(container, () => target.Value.Select()));
            AddNode(new TaskSelectShapes(container, dst));
        }
    }
}
