/*
 * Selects whatever range the DocObj holds when the node runs, since Value is read inside the
 * lambda.
 */
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Common.Tasks
{
    public class TaskSelectShapes : Invoke
    {
        public TaskSelectShapes(Container container, DocObj<Microsoft.Office.Interop.PowerPoint.ShapeRange> shapes)
            : base(container, () => shapes.Value.Select())
        {
        }
    }
}
