namespace CalvaTia.Agenda.Models
{
	public partial class AgendaSettings
	{
		/// <summary>
		/// The sections that the section fields count; set by Create.
		/// </summary>
		public AgendaModel Model { get; set; }

		/// <summary>
		/// Format of the section fields: the part after the first underscore is the text, where
		/// {act} becomes the section's number and {end} the number of sections.
		/// </summary>
		public string SectionNameFormat { get; set; } = "section_{act}";

		/// <summary>
		/// Entries of agenda slides that stand for no section; the update adds them to the
		/// sections' entries.
		/// </summary>
		public System.Collections.Generic.List<AgendaEntry> SpecialSlides { get; } = new System.Collections.Generic.List<AgendaEntry>();

		/// <summary>
		/// Section fields count subsections when the table of contents shows them.
		/// </summary>
		public bool UseSubSections
		{
			get { return TOCShowsSubsections.Value; }
		}
	}
}
