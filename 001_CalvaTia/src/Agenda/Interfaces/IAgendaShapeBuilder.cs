using System.Collections.Generic;
using CalvaTia.Agenda.Models;

namespace CalvaTia.Agenda.Interfaces
{
	/// <summary>
	/// Fills an agenda shape collection with one row per entry: Init finds the templates,
	/// AddEntries adds the rows, Exit removes the templates.
	/// </summary>
	public interface IAgendaShapeBuilder
	{
		IEnumerable<IAgendaShape> TemplateShapes { get; }
		void Init();
		void AddEntries(IEnumerable<AgendaEntry> entries, AgendaEntry current);
		void Exit();
	}
}
