/*
 * Base for arrange commands, enabled only when PptApi's selection cache reports at least one
 * selected shape and a SelectedSlideShapes count above one.
 */
using MelmeTor.Model;

namespace CalvaTia.Productivity.Commands
{
  public class CommandArrangeBase : CommandPptBase
  {
    public CommandArrangeBase()
      : this(Container.CreateTestContainer(), string.Empty, IconId.Empty)
    {
    }
    
    public CommandArrangeBase(Container container, string msoId, IconId iconId) : base(container, msoId, iconId)
    {
      Container.ResolveDependencies(this);
    }

    [Inject]
    public PptApi.PptApi PptApi { get; set; }

    protected override bool CanExecuteCore(object value)
    {
      return (PptApi.SelectedShapesCache.SelectedShapes > 0 && PptApi.SelectedShapesCache.SelectedSlideShapes > 1);
    }
  }
}
