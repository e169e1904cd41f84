using System.Collections.Generic;
using CalvaTia.Agenda.Models;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Agenda.Interfaces
{
	/// <summary>
	/// One row shape of an agenda: a template on the layout or a row made from it.
	/// </summary>
	public interface IAgendaShape
	{
		Shape Shape { get; }
		float PositionCenterY { get; }
		IEnumerable<Field> Fields();
		void Delete();
	}
}
