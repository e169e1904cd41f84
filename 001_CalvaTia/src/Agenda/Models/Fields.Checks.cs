using System.Linq;

namespace CalvaTia.Agenda.Models
{
	public partial class Fields
	{
		/// <summary>
		/// False when a section without slides lies before the entry: the section numbers after it
		/// then count a section that shows no agenda slide.
		/// </summary>
		public static bool HiddenSectionCheck(AgendaSettings settings, AgendaEntry entry)
		{
			var sections = settings.UseSubSections ? settings.Model.SubSections() : settings.Model.Sections();
			return !sections.Any(section => section.Start < entry.Start && section.SlidesCount == 0);
		}
	}
}
