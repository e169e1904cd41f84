/*
 * Writes the name of the agenda section being edited back into the presentation's PowerPoint
 * sections, doing the work when CreateTasks is called and returning an empty Node.
 */
using System.Linq;
using CalvaTia.Agenda.Models;
using MelmeTor.Model;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Tasks
{
  public class TasksAgendaEditSection : Base, ITasksFactory
  {
    public TasksAgendaEditSection(Container container)
      : base(container) {
      AgendaDocument = Container.ComponentByType<AgendaDocument>();
    }

    public AgendaDocument AgendaDocument { get; set; }

    public virtual TaskBase CreateTasks()
    {
      int sectionIndex = AgendaDocument.AgendaSection.Value.PptSectionIndex;
      var presentation = AgendaDocument.WindowContext.Presentation;

      var sections = new Sections(presentation.SectionProperties, presentation.HasAgendaSlides());

      // An invalid index leaves the sections untouched; for a valid one, Single expects exactly
      // one matching section and throws otherwise, and Apply writes the renamed list back.
      if (sections.IsValidSectionIndex(sectionIndex))
      {
        Section section = sections.Single(x => x.Index == sectionIndex);

        AgendaSection agendaSection = AgendaDocument.AgendaSection.Value;
        section.Name = agendaSection.ToSectionName().ToString();
        section.UpdateSectionName();

        sections.Apply(presentation.SectionProperties);
      }

      return new Node(Container);
    }
  }
}
