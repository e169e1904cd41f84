/*
 * Refreshes the agenda document and gives keyboard focus to its current section, first switching
 * to a given section index when one was supplied.
 */
using CalvaTia.Agenda.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Tasks
{
  public class TasksAgendaDocumentUpdate : Base, ITasksFactory
  {
    public TasksAgendaDocumentUpdate(Container container)
      : base(container) {
      AgendaDocument = Container.ComponentByType<AgendaDocument>();
    }

    public TasksAgendaDocumentUpdate(Container container, DocObj<int> sectionIndex)
      : this(container) {
      SectionIndex = sectionIndex;
    }

    public AgendaDocument AgendaDocument { get; set; }

    public DocObj<int> SectionIndex { get; set; }

    public virtual TaskBase CreateTasks()
    {
      return new Invoke(Container, () =>
        {
          AgendaDocument.Update();
          // SectionIndex is only set through the second constructor; without it the current
          // section stays. Focus is requested after the update so it lands on the refreshed
          // section.
          if (SectionIndex.IsNotNull())
          {
            AgendaDocument.UpdateCurrentSection(SectionIndex.Value);
          }
          AgendaDocument.AgendaSection.Value.RequestKeyboardFocus();
        });
    }
  }
}
