/*
 * Edits the current agenda section and inserts a new one after it in a single undo step, then
 * updates the agenda and the document state. The insertion index is computed once, and the same
 * DocObj is given to every task that needs it. The task nodes are built in a fixed order, and a
 * jump to the agenda slide is added only when dividers are enabled. Failures go to the inherited
 * OnError.
 */
using System;
using System.Linq;
using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Tasks;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Commands
{
    public class CommandAgendaEditAndAddSection : CommandAgendaBase
    {
        public CommandAgendaEditAndAddSection(Container container)
            : base(container)
        { }

        #region Override Methods
        protected override void ExecuteCore(object value)
        {
            PptApi.StartUndo(this.Title.ToString());

            AgendaDocument agendaDocument = this.Container.ComponentByType<AgendaDocument>();

            // Calculate the section we are adding
            DocObj<int> sectionIndex = new DocObj<int>(Container, CalculateInsertionIndex(agendaDocument));
            Node tasks = new Node(Container,
                                          Container.Factory.Create<TasksAgendaEditSection>(this.Container).CreateTasks(),
                                          Container.Factory.Create<TasksAgendaAddSection>(this.Container, sectionIndex).CreateTasks(),
                                          Container.Factory.Create<TasksAgendaUpdate>(this.Container).CreateTasks());
            if (agendaDocument.AgendaSettings.Value.Dividers.Value) {
                tasks.AddNode(this.Container.Factory.Create<TasksAgendaGoToAgendaSlide>(this.Container, sectionIndex).CreateTasks());
            }
            tasks.AddNode(this.Container.Factory.Create<TasksAgendaDocumentUpdate>(this.Container, sectionIndex).CreateTasks());
            TaskHelper.ProcessSlicedInUiThread(this.Container, tasks, OnError);
        }

        /// <summary>
        /// Calculate the section we are adding
        /// </summary>
        private int CalculateInsertionIndex(AgendaDocument agendaDocument) {
            // With a valid agenda section at PowerPoint index 3, the new section is 4. With no
            // valid section and 5 sections present, it is 6, which places it after the last one.
            return  (agendaDocument.AgendaSection.Value.IsValid.Value ? agendaDocument.AgendaSection.Value.PptSectionIndex : (Container as WindowContext).Presentation.SectionProperties.Count) + 1;
        }
        #endregion
    }
}
