namespace CalvaTia.Agenda.Models
{
	public static class VSPAPIConstants
	{
		/// <summary>
		/// Name of the shapes inside an agenda layout's groups that the quick edit fills.
		/// </summary>
		public static readonly string AGENDA_QUICKEDIT = "agenda_quickedit";
	}
}
