using System.Linq;

namespace CalvaTia.Common.Extensions
{
	public static class StringExtensions
	{
		public static readonly string[] FILENAME_EXTENSIONS = { ".pptx", ".ppsx", ".ppt", ".pps", ".pptm", ".ppsm", ".ppam", ".potx", ".potm", ".pot", ".ppa" };

		/// <summary>
		/// Return the same string, but wthout the known ppt file extensions (aka cut off after where one of these would be expected)
		/// </summary>
		public static string PathWithoutPptExtensions(this string path)
		{
			// Takes the furthest match of any extension, so "deck.ppt.pptx" becomes "deck.ppt"?
			// No: ".ppt" also matches inside ".pptx", and the larger index wins; a match anywhere
			// in the path cuts from there, not only at the end.
			var index = FILENAME_EXTENSIONS.Select( a => path.IndexOf( a ) ).Max();
			if (index > -1)
				path = path.Substring(0, index);
			return path;
		}

		/// <summary>
		/// Checks if text ends with one of the known ppt file extensions.
		/// </summary>
		public static bool EndsWithPptExtensions(this string text)
		{
			// Comparison is culture-sensitive and case-sensitive, so ".PPTX" does not match.
			return FILENAME_EXTENSIONS.Any(text.EndsWith);
		}

	}
}
