/*
 * Toggles the agenda document pane by hotkey; on error it resets the agenda's transaction counter
 * to 0 before the base error handling runs.
 */
using CalvaTia.Agenda.Models;
using CalvaTia.Common.Commands;
using MelmeTor.Model;
using MelmeTor.Os;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Agenda.Commands
{
	public partial class CommandToggleAgenda : CommandToggleComponent<AgendaDocument>
	{
		public CommandToggleAgenda( Container container, Hotkey hotkey ) : base( container, new IconId( 53, 305104 ), hotkey )
		{
			AfterCommandExecuted += CommandToggleAgenda_AfterCommandExecuted;
		}

		protected override void OnError( System.Exception ex )
		{
			Container.ComponentByType<Agenda>().TransactionCounter.Value = 0;
			base.OnError( ex );
		}
	}
}
