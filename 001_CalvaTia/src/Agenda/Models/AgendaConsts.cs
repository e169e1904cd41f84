namespace CalvaTia.Agenda.Models
{
	public static class AgendaConsts
	{
		// the document tag name to identify a CalvaTia Agenda
		public static readonly string TAG_NAME = "_oindex";

		// the internal layout name of the TOC (Table of Content)
		public static readonly string LAYOUT_NAME_TOC = "agenda";

		// DON'T USE THIS!!! Using the Deprecated layout creates a classic agenda instead of a animated one
		public static readonly string LAYOUT_NAME_AGENDA_DEPRECATED = "_OVERVIEW";
		
		// the internal layout name of dividers in a default agenda (missing layout fallback will use toc layout)
		public static readonly string LAYOUT_NAME_DIVIDER = "evvotix_divider";

		/// <summary>
		/// The layouts the add-in recognises; the order lists the TOC layout before the divider
		/// layout.
		/// </summary>
		public static readonly string[] LAYOUT_NAMES = new string[] { LAYOUT_NAME_TOC, LAYOUT_NAME_DIVIDER };

		// a layout is vertical if it's name contains
		public static readonly string LAYOUT_FLAG_VERTICAL = "_V";

		/// <summary>
		/// Has the same value as the deprecated layout name, so a name lookup can match either one.
		/// </summary>
		public static readonly string AGENDA_SHAPE_NAME = "_OVERVIEW";
		public static readonly string SHAPE_NAME_SECTION = "agenda_s_1";
		public static readonly string SHAPE_NAME_SECTION_HIGHLIGHT = "agenda_s_2";
		public static readonly string SHAPE_NAME_SUBSECTION = "agenda_ss_1";
		public static readonly string SHAPE_NAME_SUBSECTION_HIGHLIGHT = "agenda_ss_2";
		public static readonly string SHAPE_NAME_NOTICE = "print_text";

		/// <summary>
		/// Every named agenda shape, used to pick out the shapes that belong to the agenda.
		/// </summary>
		public static readonly string[] SHAPE_NAMES = new string[]
		{SHAPE_NAME_SECTION, SHAPE_NAME_SECTION_HIGHLIGHT, SHAPE_NAME_SUBSECTION, SHAPE_NAME_SUBSECTION_HIGHLIGHT, SHAPE_NAME_NOTICE};


		public static readonly string DEFAULT_AGENDA_LIBRARY = "EvvotixDefaultAgendas";
		public static readonly string DEFAULT_AGENDA_RESOURCE = "EvvotixDefaultAgendas.pptx";


		/// <summary>
		/// Preference key of the rectangle of the setup template's preview part; its bottom limits
		/// the agenda shapes.
		/// </summary>
		public static readonly string PREVIEW_PART = "AgendaPreviewPart";

		/// <summary>
		/// One-based index of the section that holds the table of contents.
		/// </summary>
		public static readonly int SECTION_INDEX_TOC = 1;
	}
}
