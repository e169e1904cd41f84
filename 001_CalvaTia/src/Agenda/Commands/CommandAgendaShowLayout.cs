/*
 * Switches to slide master view with the agenda layout selected, first applying the agenda layout
 * from the library if the presentation lacks one. The three steps run in order, sliced on the UI
 * thread. Later slide selection changes either show the agenda shapes on the master's agenda
 * layouts when JustExecuted is set, or hide them and refresh the agenda once Layout is set and
 * master view is left.
 */
using System.Linq;
using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Tasks;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Agenda.Commands
{
	public class CommandAgendaShowLayout : CommandAgendaBase
	{
		private bool justExecuted;
		private CustomLayout layout;


		public CommandAgendaShowLayout( Container container ) : base( container, new IconId( 53, 201104 ) ) { }


		protected override bool CanExecuteCore( object parameter )
		{
			return WindowManagement.ActiveWindowContext.IsNotNull();
		}

		protected override void ExecuteCore( object parameter )
		{
			Layout = null;

			var          app    = PptApi.Application;
			var          pres   = app.ActivePresentation;
			var          taskes = new Node( Container );
			taskes.AddNode( CreateTaskCreateLayout( app, pres ) );
			taskes.AddNode( CreateTaskShowMaster( app, pres ) );
			taskes.AddNode( CreateTaskSelectLayout( app, pres ) );
			ProcessSlicedInUiThread( Container, taskes, OnError );
		}

		public TaskBase CreateTaskCreateLayout( Application app, Presentation presentation )
		{
			// An existing agenda layout gives an empty Node, so the sequence runs without an apply
			// step.
			return presentation.HasAgendaLayout() ? new Node( Container ) : Container.Factory.Create<TasksAgendaApplyFromLibrary>( Container, presentation ).CreateTasks();
		}

		public TaskBase CreateTaskShowMaster( Application app, Presentation presentation )
		{
			return new Invoke( Container, () => app.ShowMaster() );
		}

		public TaskBase CreateTaskSelectLayout( Application app, Presentation presentation )
		{
			return new Invoke( Container, () => PptApi.Application.SelectCustomLayout( presentation.MainLayout() ) );
		}

		public virtual void OnSlideSelectionChanged()
		{
			// The first selection change after JustExecuted is set only clears the flag and shows
			// the shapes; it never hides them on that pass.
			if ( JustExecuted )
			{
				JustExecuted = false;
				ShowAgendaShapes();
			}
			else if ( Layout.IsNotNull() && !PptApi.Application.ActiveWindow.IsMasterView() )
			{
				Layout = null;
				HideAgendaShapes();
			}
		}

		public virtual void ShowAgendaShapes()
		{
			foreach ( var layout in Layouts() )
			{
				layout.Shapes.SetVisibilityOfAgendaShapes( true );
			}
		}

		public virtual void HideAgendaShapes()
		{
			try
			{
				var layouts = Layouts();
				foreach ( var layout in layouts )
				{
					layout.Shapes.SetVisibilityOfAgendaShapes( false );
				}
				// The agenda is refreshed only when agenda layouts exist and TransactionCounter is
				// 0.
				if ( layouts.Any() && Container.ComponentByType<Agenda>().TransactionCounter.Value == 0 )
				{
					UpdateAgenda();
				}
			}
			catch ( System.Exception ex )
			{
				Logger.LogException( ex );
			}
			finally
			{
				// Layout is cleared even when hiding or updating throws; the exception is only
				// logged.
				Layout = null;
			}
		}

		public System.Collections.Generic.IEnumerable<CustomLayout> Layouts()
		{
			// Filtered lazily over the custom layouts of the presentation's SlideMaster; each
			// enumeration queries them again, so HideAgendaShapes walks them twice.
			return PptApi.Application.ActivePresentation.SlideMaster.CustomLayouts.ToEnumerable<CustomLayout>( false ).Where( l => l.IsAgendaLayout() );
		}


		public bool JustExecuted
		{
			get
			{
				return justExecuted;
			}

			set
			{
				justExecuted = value;
			}
		}

		public CustomLayout Layout
		{
			get
			{
				return layout;
			}

			set
			{
				layout = value;
			}
		}
	}
}
