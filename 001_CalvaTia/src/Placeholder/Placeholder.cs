/*
 * Registers the placeholder commands and forwards the agenda component's update event to the
 * update command, which appends agenda placeholder tasks to the node the event carries. Init
 * subscribes only after the commands exist, and Exit unsubscribes before the base shuts down.
 */
using CalvaTia.Agenda;
using CalvaTia.Agenda.Events;
using CalvaTia.Localization;
using CalvaTia.Placeholder.Models;
using CalvaTia.PptApi;
using CalvaTia.Common;
using System.Linq;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using STPpt = Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Placeholder.Commands;
using CalvaTia.Placeholder.Tasks;
using MelmeTor.Model.Commands;

namespace CalvaTia.Placeholder
{
  public class Placeholder : Component
  {
    public Placeholder(Container container) : base(container)
    {
    }

    public override void Init()
    {
      base.Init();

      InitCommands();
      InitHandlers();
    }

    public override void Exit()
    {
      ExitHandlers();

      base.Exit();
    }

    public override void InitCommands()
    {
      base.InitCommands();

      Commands.Add(Container.Factory.Create<CommandInsertTextBox>(Container));

      Commands.Add(Container.Factory.Create<CommandMenuPlaceholder>(Container));

      Commands.Add(Container.Factory.Create<CommandUpdatePlaceholders>(Container));
    }

    public void InitHandlers()
    {
      // Every Init adds a subscription and every Exit removes one, so the two calls must stay
      // paired.
      Container.ComponentByType<Agenda.Agenda>().UpdateAgendaPlaceholders += OnUpdateAgendaPlaceholders;
    }

    public void ExitHandlers()
    {
      Container.ComponentByType<Agenda.Agenda>().UpdateAgendaPlaceholders -= OnUpdateAgendaPlaceholders;
    }

    public void UpdateCommands()
    {
      // Runs asynchronously through Execute.Call. The parameterless overload it calls refreshes
      // the first CommandMenu in Commands, and First throws if none is registered.
      Execute.Call(() => OnUpdateAgendaPlaceholders(), Execute.Mode.Async);
    }

    void OnUpdateAgendaPlaceholders(object o, AgendaUpdateEventArgs e)
    {
      Container.CommandByType<CommandUpdatePlaceholders>().OnUpdateAgendaPlaceholders(e.Presentation, e.Node);
    }

    void OnUpdateAgendaPlaceholders()
    {
      Commands.OfType<CommandMenu>().First().Update();
    }
  }
}
