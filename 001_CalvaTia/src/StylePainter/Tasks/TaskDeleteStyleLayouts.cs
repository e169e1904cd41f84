/*
 * Removes every style layout from the given presentation when it runs, and does nothing if it has
 * none.
 */
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.StylePainter.Models;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.StylePainter.Tasks
{
  public class TaskDeleteStyleLayouts : TaskBase
  {
    public TaskDeleteStyleLayouts(Container container, Presentation presentation) : base(container)
    {
      Presentation = presentation;
    }

    public override bool Process()
    {
      if(Presentation.HasStyleLayout())
      {
        // ToArray takes a snapshot first, so deleting layouts does not disturb the sequence being
        // enumerated.
        foreach(var layout in Presentation.StyleLayouts().ToArray())
        {
          layout.Delete();
        }
      }

      return false;
    }

    public Presentation Presentation { get; set; }
  }
}
