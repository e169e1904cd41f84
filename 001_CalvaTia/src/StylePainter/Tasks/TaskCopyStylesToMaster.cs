/*
 * Builds a task tree that moves editable style shapes from the active presentation's slides onto
 * fresh layouts. Style layouts are deleted first, then each qualifying slide gets a create task
 * and a copy task. Those two tasks share one empty layout holder that the create task fills and
 * the copy task reads, so their order must stay as added.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Common.Tasks;
using MelmeTor.Model;
using MelmeTor.Extensions;
using static MelmeTor.Threading.Tasks;
using CalvaTia.WindowManagement;
using System.Linq;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Models;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.StylePainter.Tasks
{
  public class TaskCopyStylesToMaster : Node
  {
    public TaskCopyStylesToMaster(Container container) : base(container)
    {
      var windowContext = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;

      AddNode(new TaskDeleteStyleLayouts(Container, windowContext.Window.Presentation));

      foreach (object slide in windowContext.Presentation.Slides)
      {
        // A shape qualifies when it has a StylePainterTag whose IsReadOnly is false. Slides with
        // no qualifying shape are skipped.
        var styleShapes = PptUtils.Shapes(slide).ToEnumerable<Shape>(false).Where(a => Tag.Has<StylePainterTag>(a)).Where(a => !Tag.Load<StylePainterTag>(a).IsReadOnly);

        if (styleShapes.Any())
        {
          var layout = new DocObj<CustomLayout>(Container);

          AddNode(new TaskCreateUniqueStyleLayout(Container, windowContext.Window.Presentation, layout));
          AddNode(new TaskCopyShapeToLayout(Container, new DocObj<ShapeRange>(Container, styleShapes.ShapeRange()), new DocObj<ShapeRange>(Container), layout));
        }
      }
    }
  }
}
