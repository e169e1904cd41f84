namespace CalvaTia.TemplateChanger.Models
{
	/// <summary>
	/// Texts of the template changer. Each is the key of its localized text and, where no
	/// translation exists, the text itself.
	/// </summary>
	public static class TemplateChangerTexts
	{
		public static string Designs
		{
			get { return "Design"; }
		}

		public static string DescrDesigns
		{
			get { return "The design the slides are moved onto"; }
		}

		public static string Layouts
		{
			get { return "Layout"; }
		}

		public static string DescrLayouts
		{
			get { return "The layout of the new design for this slide"; }
		}

		public static string LayoutFromFile
		{
			get { return "From file..."; }
		}

		/// <summary>
		/// {0} is the number of changed slides, {1} the number of slides to change.
		/// </summary>
		public static string SlidesChanged
		{
			get { return "{0} of {1} slides changed"; }
		}

		public static string AllSlidesChanged
		{
			get { return "All slides changed"; }
		}
	}
}
