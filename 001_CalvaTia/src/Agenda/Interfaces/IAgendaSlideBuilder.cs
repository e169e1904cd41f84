using System.Collections.Generic;
using CalvaTia.Agenda.Models;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Interfaces
{
	/// <summary>
	/// Builds the agenda slides of one type for a presentation between the tasks of CreateTaskInit
	/// and CreateTaskExit.
	/// </summary>
	public interface IAgendaSlideBuilder
	{
		AgendaSlideType Type { get; }
		TaskBase CreateTaskInit();
		IEnumerable<AgendaSlide> CreateAgendaSlides(DocObj<AgendaEntries> entries);
		TaskBase CreateTaskExit();
	}
}
