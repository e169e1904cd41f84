using System.Globalization;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// The user interface language of the running program, for job texts.
	/// </summary>
	public static class Application
	{
		/// <summary>
		/// Three-letter ISO code of the UI language, e.g. "deu" or "eng".
		/// </summary>
		public static string Lang
		{
			get { return CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName; }
		}
	}
}
