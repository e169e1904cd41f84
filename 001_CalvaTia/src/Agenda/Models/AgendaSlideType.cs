namespace CalvaTia.Agenda.Models
{
	/// <summary>
	/// The kinds of agenda slides: the table of contents and the dividers before each section.
	/// </summary>
	public enum AgendaSlideType
	{
		Undefined,
		TOC,
		Divider
	}
}
