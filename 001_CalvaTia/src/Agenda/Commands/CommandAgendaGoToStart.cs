/*
 * Jumps to the agenda slide of the first section and updates the document state for that section,
 * running both tasks sliced on the UI thread.
 */
using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Tasks;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Agenda.Commands
{
    public class CommandAgendaGoToStart : CommandAgendaBase
    {
        public CommandAgendaGoToStart(Container container)
            : base(container)
        { }

        #region Override Methods
        protected override void ExecuteCore(object parameter)
        {
            // Section indexes here are PowerPoint's 1-based ones, so 1 is the first section.
            // Unlike the editing commands, no undo step is started.
            DocObj<int> sectionIndex = new DocObj<int>(Container, 1);
            Node tasks = new Node(Container,
                                          Container.Factory.Create<TasksAgendaGoToAgendaSlide>(this.Container, sectionIndex).CreateTasks(),
                                          Container.Factory.Create<TasksAgendaDocumentUpdate>(this.Container, sectionIndex).CreateTasks());
            TaskHelper.ProcessSlicedInUiThread(this.Container, tasks, OnError);
        }
        #endregion
    }
}
