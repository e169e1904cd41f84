/*
 * Fills the shared layout holder with the presentation's first existing style layout. When none
 * exists, it uses a newly added one stripped of all shapes.
 */
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using System.Linq;
using CalvaTia.StylePainter.Models;

namespace CalvaTia.StylePainter.Tasks
{
  public class TaskGetOrCreateStyleLayout : TaskBase
  {
    public TaskGetOrCreateStyleLayout(Container container, Presentation presentation, DocObj<CustomLayout> layout) : base(container)
    {
      Presentation = presentation;
      Layout = layout;
    }

    public override bool Process()
    {
      if(!Presentation.HasStyleLayout())
      {
        Layout.Value = Presentation.AddStyleLayout();
        Layout.Value.RemoveAllShapes();
      }
      else
      {
        // An existing layout is reused as it is, so its shapes are kept; only a freshly created
        // layout is cleared.
        Layout.Value = Presentation.StyleLayouts().First();
      }

      return false;
    }

    public Presentation Presentation { get; set; }
    public DocObj<CustomLayout> Layout { get; set; }

    public static object CreateLayout(Container container)
    {
      return new DocObj<CustomLayout>(container);
    }
  }
}
