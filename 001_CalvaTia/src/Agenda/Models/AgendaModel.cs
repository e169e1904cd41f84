using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Agenda.Models
{
	/// <summary>
	/// The sections of a presentation as the agenda numbers them, read anew on each call.
	/// </summary>
	public class AgendaModel
	{
		public AgendaModel(Presentation presentation)
		{
			Presentation = presentation;
		}

		public Presentation Presentation { get; private set; }

		/// <summary>
		/// The main sections, in order: no subsections, no sections that start a new agenda.
		/// </summary>
		public List<Section> Sections()
		{
			return All().Where(a => !a.SectionName.IsSubsection && !a.SectionName.IsStartingNewAgenda).ToList();
		}

		public List<Section> SubSections()
		{
			return All().Where(a => a.SectionName.IsSubsection).ToList();
		}

		private IEnumerable<Section> All()
		{
			return new Sections(Presentation.SectionProperties, true);
		}
	}
}
