/*
 * Edits the current agenda section inside one undo step and reapplies the agenda settings. Only
 * when the presentation already has an agenda does it update that agenda using the current
 * settings. It then updates the document at the section's own index, which is taken unchanged from
 * AgendaSection.PptSectionIndex, unlike the edit-and-add command.
 */
using System;
using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Tasks;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Commands {
	public class CommandAgendaEditSection : CommandAgendaBase {
		public CommandAgendaEditSection(Container container)
			: base(container) {
		}

		#region Override Methods
		protected override void ExecuteCore(object parameter) {
			this.PptApi.StartUndo(this.Title.ToString());

			DocObj<int> sectionIndex = new DocObj<int>(Container, this.Container.ComponentByType<AgendaDocument>().AgendaSection.Value.PptSectionIndex);
			Node tasks = new Node(Container,
				this.Container.Factory.Create<TasksAgendaEditSection>(this.Container).CreateTasks(),
				this.Container.Factory.Create<TasksAgendaApplySettings>(this.Container).CreateTasks()
			);
			Microsoft.Office.Interop.PowerPoint.Presentation presentation = this.PptApi.Application.ActivePresentation;
			if (AgendaSettings.Create(Container, presentation).HasAgenda(presentation)) {
				TasksAgendaUpdate tasksAgendaUpdate = this.Container.Factory.Create<TasksAgendaUpdate>(this.Container);
				tasksAgendaUpdate.UseCurrentAgendaSettings = true;
				tasks.AddNode(tasksAgendaUpdate.CreateTasks());
			}
			tasks.AddNode(this.Container.Factory.Create<TasksAgendaDocumentUpdate>(this.Container, sectionIndex).CreateTasks());
			TaskHelper.ProcessSlicedInUiThread(this.Container, tasks, OnError);
		}

		/// <summary>
		/// Resets the agenda transaction counter when an exception is thrown during the section edition.
		/// </summary>
		/// <param name="ex">Exception thrown during Agenda Edition.</param>
		protected override void OnError(System.Exception ex) {
			// Zeroing the counter matters to Agenda's new-slide handler, which only moves slides
			// off agenda layouts while the counter is zero. After a failed edit, that handler
			// works again whatever value the tasks left behind.
			this.Agenda.TransactionCounter.Value = 0;
			base.OnError(ex);
		}
		#endregion
	}
}
