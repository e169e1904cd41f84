/*
 * Copies the src shapes onto the target layout through TaskCopyPaste, which fills dst with the
 * pasted shapes; it neither shows the layout nor selects them.
 */
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Common.Tasks
{
    public class TaskCopyShapeToLayout : Node
    {
        public TaskCopyShapeToLayout(Container container, DocObj<Microsoft.Office.Interop.PowerPoint.ShapeRange> src, DocObj<Microsoft.Office.Interop.PowerPoint.ShapeRange> dst, DocObj<Microsoft.Office.Interop.PowerPoint.CustomLayout> target)
            : base(container)
        {
            AddNode(new TaskCopyPaste(container, src, dst, target));
        }
    }
}
