/*
 * Shared base for the agenda commands. It allows execution only when the active presentation
 * supports agendas, lets subclasses run the container's CommandAgendaUpdate, and forwards sliced
 * UI-thread processing to MelmeTor.Threading.Tasks. Each constructor resolves the injected PptApi,
 * WindowManagement and Agenda properties right after base construction, so subclass constructors
 * can use them.
 */
using CalvaTia.WindowManagement;
using MelmeTor.Model;
using CalvaTia.Agenda.Models;
using CalvaTia.PptApi;
using MelmeTor.Model.Commands;

namespace CalvaTia.Agenda.Commands {
	public abstract class CommandAgendaBase : CommandCustomBase {
		protected CommandAgendaBase(Container container)
			: base(container) {
			this.Container.ResolveDependencies(this);
		}

		protected CommandAgendaBase(Container container, IconId iconId)
			: base(container, iconId) {
			this.Container.ResolveDependencies(this);
		}

		protected CommandAgendaBase(Container container, MelmeTor.Application.Localization.LocalizedText title, IconId iconId)
			: base(container, title, iconId) {
			this.Container.ResolveDependencies(this);
		}

		#region Override Methods
		/// <summary>
		/// This applies to every agenda command that does not override it. It reads
		/// ActivePresentation, so it depends on PowerPoint having an active presentation.
		/// </summary>
		protected override bool ExecutePrecondition(object value) {
			return PptApi.Application.ActivePresentation.SupportsAgenda();
		}
		#endregion

		#region Additional Methods
		/// <summary>
		/// Get the [AgendaUpdate] Command from the container.
		/// </summary>
		/// <returns>The [AgendaUpdate] Command.</returns>
		protected CommandAgendaUpdate UpdateCommand() {
			// The command is looked up in the container on each call instead of being cached.
			return this.Container.CommandByType<CommandAgendaUpdate>();
		}

		/// <summary>
		/// Update the Agenda on the selected slides.
		/// </summary>
		protected void UpdateAgenda() {
			CommandAgendaUpdate commandAgendaUpdate = this.UpdateCommand();
			// When the update command cannot execute, the call does nothing and reports no
			// failure.
			if (commandAgendaUpdate.CanExecute(null))
				commandAgendaUpdate.Execute(null);
		}

		/// <summary>
		/// The forms of Tasks.ProcessSlicedInUiThread, which the base class's one-argument form
		/// hides from the agenda commands.
		/// </summary>
		protected static void ProcessSlicedInUiThread(Container container, MelmeTor.Threading.Tasks.TaskBase tasks, System.Action<System.Exception> onException) {
			MelmeTor.Threading.Tasks.ProcessSlicedInUiThread(container, tasks, onException);
		}

		protected static void ProcessSlicedInUiThread(Container container, MelmeTor.Threading.Tasks.Work work) {
			MelmeTor.Threading.Tasks.ProcessSlicedInUiThread(container, work);
		}
		#endregion

		#region Properties
		[Inject]
		public PptApi.PptApi PptApi { get; set; }

		[Inject]
		public WindowManagement.WindowManagement WindowManagement { get; set; }

		[Inject]
		public Agenda Agenda { get; set; }
		#endregion
	}
}
