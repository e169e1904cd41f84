/*
 * Rebuilds the agenda of the active presentation as one undo step and runs the update tasks sliced
 * on the UI thread. Before that, it tags presentations that have agenda slides but no agenda
 * settings.
 */
using System;
using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Tasks;
using MelmeTor;
using MelmeTor.Logging;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Agenda.Commands
{
	public class CommandAgendaUpdate : CommandAgendaBase
	{
		public CommandAgendaUpdate( Container container ) : base( container, new IconId( 53, 203101 ) ) { }


		public virtual void RepairAgenda( Presentation presentation )
		{
			if ( !AgendaSettings.HasAgendaSettings( presentation ) && presentation.HasAgendaSlides() )
			{
				// Such a presentation gets default settings with dividers turned on.
				new AgendaSettings( Container ) { Dividers = { Value = true } }.ApplyTag( presentation );
			}
		}


		protected override bool CanExecuteCore( object parameter )
		{
			return WindowManagement.ActiveWindowContext.IsNotNull();
		}

		protected override void ExecuteCore( object parameter )
		{
			RepairAgenda( PptApi.Application.ActivePresentation );
			PptApi.StartUndo( Title.ToString() );
			var             tasks = Container.Factory.Create<TasksAgendaUpdate>( Container ).CreateTasks();
			ProcessSlicedInUiThread( Container, new Work { Tasks = tasks, ExceptionHandler = OnError, FinishHandler = OnFinished} );
		}

		protected override void OnError( Exception ex )
		{
			// The transaction counter is forced back to 0 before the base handler runs, whatever
			// depth the failed run had reached.
			Agenda.TransactionCounter.Value = 0;
			base.OnError( ex );
		}

		protected void OnFinished( TimeSpan? total, TimeSpan? sliced )
		{
			// Timings are logged in whole milliseconds, and only when both are present.
			if ( total.HasValue && sliced.HasValue )
			{
				Logger.Debug( LocalResources.CommandAgendaUpdate_ExecuteCore__UI_0_2395, (int) total.Value.TotalMilliseconds, (int) sliced.Value.TotalMilliseconds );
			}
		}

	}
}
