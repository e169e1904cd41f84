/*
 * Opens the agenda edit pane on the section of the current slide selection. When the selection
 * gives index 0, a one-section presentation uses section 1. Otherwise a temporary merge with the
 * previous section shows which section the selection belongs to, and the merge is then undone. The
 * steps run in order, sliced on the UI thread, and share the index through one DocObj.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Tasks;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Commands
{
	public class CommandAgendaShowEditSection : CommandAgendaBase
	{
		public CommandAgendaShowEditSection( Container container ) : base( container ) { }

		protected override void ExecuteCore( object value )
		{
			Application       app               = PptApi.Application;
			DocumentWindow    window            = app.ActiveWindow;
			var               selectedIndex     = new DocObj<int>( Container, window.SelectedSlideSectionIndex() );
			Node              exec              = new Node( Container );

			if ( selectedIndex.Value == 0 )
			{
				var sections = window.Presentation.SectionProperties;
				var secObj   = new Sections( sections, true );
				if ( secObj.Count == 1 )
				{
					selectedIndex.Value = 1;
				}
				else
				{
				exec.AddNode( new Invoke( Container, () => MergeWithPreviousSection() ) );
				// Runs after the merge step, so the sections read inside see the merged state; its
				// result replaces the 0 in selectedIndex.
				exec.AddNode( new Invoke( Container, () => selectedIndex.Value = ShowValidIndexDependOnUserFeedback( sections, secObj ) ) );
				}
			}

			// Queued after the index steps, so the pane and the update task read the final index.
			exec.AddNode( new Invoke( Container, () => ShowEditAgendaPane( selectedIndex ) ) );
			exec.AddNode( Container.Factory.Create<TasksAgendaDocumentUpdate>( Container, selectedIndex ).CreateTasks() );
			ProcessSlicedInUiThread( Container, exec, OnError );
		}

		/// <summary>
		/// Shows the agenda pane and puts the section of the given index into it for editing.
		/// </summary>
		private void ShowEditAgendaPane( DocObj<int> sectionIndex )
		{
			var agendaDocument = Container.ComponentByType<AgendaDocument>();
			WindowManagement.ShowView( agendaDocument.PaneSize, agendaDocument );
			agendaDocument.UpdateCurrentSection( sectionIndex.Value );
		}

		private void MergeWithPreviousSection()
		{
			PptApi.ExecuteMso( MsoIds.SectionMergeWithPrevious );
		}

		private int ShowValidIndexDependOnUserFeedback( SectionProperties sections, IEnumerable<Section> secObj )
		{
			var mergedSections        = new Sections( sections, true );
			Section firstDifferentSection;
			try
			{
				// The section from the original list whose name is gone after the merge is the one
				// merged away; if none is missing, First throws and the finally block still runs.
				firstDifferentSection = secObj.First( s => !mergedSections.Any( m => m.SectionName.Name == s.SectionName.Name ) );
			}
			finally
			{
				// The undo must come after the merged state is read, or the comparison sees the
				// original sections again. A merge that took no section away has nothing to undo.
				if ( mergedSections.Count < secObj.Count() )
					PptApi.Undo();
			}
			return firstDifferentSection.PptIndex;
		}
	}
}
