using System;

namespace CalvaTia.Agenda.Models
{
	/// <summary>
	/// One agenda field; Format builds its text from an entry, the settings and the presentation.
	/// </summary>
	public class Field
	{
		public bool IsMandatory { get; set; }
		/// <summary>
		/// Fields start active unless turned off.
		/// </summary>
		public bool IsActiveDefault { get; set; } = true;
		public string Tag { get; set; }
		public string Name { get; set; }
		public Func<AgendaEntry, AgendaSettings, Microsoft.Office.Interop.PowerPoint.Presentation, string> Format { get; set; }

		public override string ToString()
		{
			return Tag;
		}
	}
}
