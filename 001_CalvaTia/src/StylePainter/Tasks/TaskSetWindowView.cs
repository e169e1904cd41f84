using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.StylePainter.Tasks
{
  public partial class TaskSetWindowMasterView
  {
    /// <summary>
    /// Switches the active window to the slide master view.
    /// </summary>
    public TaskSetWindowMasterView(Container container)
      : base(container, () => TaskSetWindowView.Set(container, PpViewType.ppViewSlideMaster))
    {
    }
  }

  public partial class TaskSetWindowNormalView
  {
    /// <summary>
    /// Switches the active window back to the normal view.
    /// </summary>
    public TaskSetWindowNormalView(Container container)
      : base(container, () => TaskSetWindowView.Set(container, PpViewType.ppViewNormal))
    {
    }
  }

  static class TaskSetWindowView
  {
    public static void Set(Container container, PpViewType view)
    {
      container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.Window.ViewType = view;
    }
  }
}
