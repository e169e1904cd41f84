using System;
using CalvaTia.Agenda.Models;

namespace CalvaTia.Agenda.Commands
{
	public partial class CommandToggleAgenda
	{
		/// <summary>
		/// Once the pane is shown, its section follows the slide that is selected now.
		/// </summary>
		private void CommandToggleAgenda_AfterCommandExecuted( object sender, EventArgs e )
		{
			if ( IsChecked )
				Container.ComponentByType<AgendaDocument>().UpdateCurrentSlideSection();
		}
	}
}
