using MelmeTor.Application.Localization;

namespace CalvaTia.Agenda.Tasks
{
	/// <summary>
	/// Marks an English text for translation: _ gives its text in the current language, the
	/// English text being its id.
	/// </summary>
	public static class T
	{
		public static string _(string text)
		{
			return new LocalizedText(text).ToString();
		}
	}
}
