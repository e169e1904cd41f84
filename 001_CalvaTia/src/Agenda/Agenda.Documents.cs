/*
 * Supplies the agenda component's single document, an AgendaDocument built by the container
 * factory from the context, which must be a WindowContext.
 */
using System.Collections.Generic;
using CalvaTia.Agenda.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;

namespace CalvaTia.Agenda
{
	public class Agenda : Component
	{
		protected override IEnumerable<Component> CreateDocuments(object context)
		{
			yield return Container.Factory.Create<AgendaDocument>(context, (WindowContext)context);
		}
	}
}
