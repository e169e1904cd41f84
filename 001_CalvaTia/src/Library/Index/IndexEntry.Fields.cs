namespace CalvaTia.Library.Index
{
	public partial class IndexEntry
	{
		/// <summary>The field of the slide's (primary) language, i.e. FIELD_LANGUAGE.</summary>
		public static string FIELD_SLIDE_PRIMARY_LANGUAGE = FIELD_LANGUAGE;
	}
}
