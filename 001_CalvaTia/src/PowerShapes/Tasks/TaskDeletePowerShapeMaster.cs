using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PowerShapes.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.PowerShapes.Tasks
{
        /// <summary>
        /// Deletes the power shapes of the slide master that carry the given name, so that a new
        /// copy of the template does not stand next to an older one.
        /// </summary>
        public class TaskDeletePowerShapeMaster : Invoke
        {
                public TaskDeletePowerShapeMaster(Container container, Presentation presentation, string name)
                        : base(container, () => Delete(presentation, name))
                {
                }

                public static void Delete(Presentation presentation, string name)
                {
                        foreach (var shape in presentation.SlideMaster.Shapes.ToEnumerable(false).Where(a => a.Name == name && a.IsPowerShape()).ToArray())
                                shape.Delete();
                }
        }
}
