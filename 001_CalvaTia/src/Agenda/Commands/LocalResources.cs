namespace CalvaTia.Agenda.Commands
{
	/// <summary>
	/// Texts of the agenda commands' log entries.
	/// </summary>
	public static class LocalResources
	{
		public static string CommandAgendaUpdate_ExecuteCore__UI_0_2395 { get { return "Agenda update: {0} ms in all, {1} ms of it on the screen thread."; } }
	}
}
