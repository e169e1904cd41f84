/*
 * Moves the active PowerPoint window to the first slide of a given section when the returned task
 * runs.
 */
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Tasks
{
  public class TasksAgendaGoToAgendaSlide : Base, ITasksFactory
  {
    [Inject]
    public PptApi.PptApi PptApi { get; set; }

    public TasksAgendaGoToAgendaSlide(Container container, DocObj<int> sectionIndex)
      : base(container) {
      SectionIndex = sectionIndex;
      Container.ResolveDependencies(this);
    }

    public DocObj<int> SectionIndex { get; set; }

    public virtual TaskBase CreateTasks()
    {
      return new Invoke(Container, GoToAgendaSlide);
    }

    private void GoToAgendaSlide()
    {
      // The lookup happens when the task executes, against whichever presentation is active then;
      // -1 means no first slide was found, and navigation is skipped.
      int slideIndex = PptApi.Application.ActivePresentation.SectionProperties.FirstSlide(SectionIndex.Value);

      if (slideIndex != -1)
      {
        PptApi.Application.ActiveWindow.View.GotoSlide(slideIndex);
      }
    }
  }
}
