using MelmeTor.Model;
using MelmeTor.Threading.Tasks;

namespace CalvaTia.Common.Tasks
{
    /// <summary>
    /// Adds no behaviour beyond Invoke.
    /// </summary>
    public class TaskSelectShapes : Invoke
    {
    }
}
