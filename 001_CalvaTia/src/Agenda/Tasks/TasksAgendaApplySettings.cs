/*
 * Applies the agenda settings held by the AgendaDocument component to its window's presentation.
 * It first warns when those settings name columns that the presentation's TOC layout lacks. All
 * work happens when CreateTasks is called, and the Node it returns is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Agenda.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;
using CalvaTia.Library.Commands;

namespace CalvaTia.Agenda.Tasks
{
  public class TasksAgendaApplySettings : Base, ITasksFactory
  {
    [Inject]
    public ViewRegistry ViewRegistry { get; set; }

    public TasksAgendaApplySettings(Container container)
      : base(container) {
      Container.ResolveDependencies(this);
    }

    public virtual TaskBase CreateTasks()
    {
      AgendaDocument agendaDocument = Container.ComponentByType<AgendaDocument>();
      var presentation = agendaDocument.WindowContext.Presentation;
      var settings = agendaDocument.AgendaSettings.Value;

      CheckIfColumnsMatch(presentation, settings);

      settings.Apply(presentation);

      return new Node(Container);
    }

    public void CheckIfColumnsMatch(Presentation presentation, AgendaSettings settings)
    {
      // Names are deduplicated on both sides, so each missing column is reported once; for
      // example, layout columns A, B and active columns A, C report only C.
      var columnNames = FindColumns(presentation).Select(x => x.Name).Distinct().ToArray();

      var notFoundColumns = FindColumns(settings)
        .Select(x => x.Name)
        .Distinct()
        .ToArray()
        .Where(e => !columnNames.Contains(e))
        .ToArray();

      // The warning is modal with only an OK button; afterwards the library view for TOC entries
      // is opened, and CreateTasks applies the settings in either case.
      if (notFoundColumns.Any())
      {
        ViewRegistry.Show(new MessageBoxModel(
          Container,
          new LocalizedText(T._("Some agenda columns were not found")).ToString(),
          new LocalizedTextFormatted(
            T._("These columns: '{0}' will not be shown in the updated agenda. Do you want to continue?"),
            notFoundColumns.Join(T._("' and '"))
          ).ToString(),
          new[] { MessageBoxModel.Button.OK }
          ), WindowShowMode.Modal);

        Container.CommandById(CommandShowLibraryType.CommandTitle(Library.Index.IndexEntryType.TOC)).ExecuteIfCan(null);
      }
    }

    private IEnumerable<Field> FindColumns(Presentation presentation)
    {
      var model = new AgendaSlideBuilder(Container, presentation, AgendaSlideType.TOC);

      // Uses the first TOC layout found; with none, every known field counts as present, so no
      // column is reported missing.
      var custom = model.CustomLayouts().FirstOrDefault();
      if (custom.IsNotNull())
      {
        return Fields.CreateFromLayout(Container, custom);
      }

      return Fields.ALL;
    }

    private IEnumerable<Field> FindColumns(AgendaSettings settings)
    {
      return settings.ActiveFields().Distinct().ToArray();
    }
  }
}
