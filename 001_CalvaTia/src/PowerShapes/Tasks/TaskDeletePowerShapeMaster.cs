using MelmeTor.Threading.Tasks;

namespace CalvaTia.PowerShapes.Tasks
{
        /// <summary>
        /// Task type with no members of its own.
        /// </summary>
        public class TaskDeletePowerShapeMaster : Invoke
        {
        }
}
