/*
 * Builds search terms by interpolation: Build gives field:"value", BuildUnquoted gives
 * field:value, and QuotePhrase wraps a value in quotes.
 */
namespace CalvaTia.Library.Index
{
	public class SearchTermBuilder
	{
		public static string Build(string field, string value)
		{
			return $"{field}:\"{value}\"";
		}

		public static string BuildUnquoted(string field, string value)
		{
			return $"{field}:{value}";
		}

		public static string QuotePhrase(string value)
		{
			return $"\"{value}\"";
		}
	}
}
