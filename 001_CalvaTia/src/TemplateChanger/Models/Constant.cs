namespace CalvaTia.TemplateChanger.Models
{
	/// <summary>
	/// Ids of the embedded resources of the template changer.
	/// </summary>
	public static class Constant
	{
		/// <summary>
		/// The default processor tree, loaded by TemplateChangerDocument.
		/// </summary>
		public const int DefaultProcessorsId = 0;
	}

	/// <summary>
	/// Names of the template changer's embedded resources, by id, without the extension.
	/// </summary>
	public static class Assembly
	{
		static readonly string[] ResourceNames = { "TemplateChanger.Processors" };

		public static string ForResourceId(int id)
		{
			return ResourceNames[id];
		}
	}
}
