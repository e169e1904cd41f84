/*
 * Adds a brand-new style layout on every run, even when others already exist, and empties it of
 * shapes. The layout is stored in the shared holder passed in, so tasks queued after this one can
 * use it.
 */
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using CalvaTia.StylePainter.Models;

namespace CalvaTia.StylePainter.Tasks
{
  public class TaskCreateUniqueStyleLayout : TaskBase
  {
    public TaskCreateUniqueStyleLayout(Container container, Presentation presentation, DocObj<CustomLayout> layout) : base(container)
    {
      Presentation = presentation;
      Layout = layout;
    }

    public override bool Process()
    {
      Layout.Value = Presentation.AddStyleLayout();
      Layout.Value.RemoveAllShapes();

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
