/*
 * The kinds of library index entries, from templates, slides and shapes to whole file types;
 * Template is the zero value.
 */
namespace CalvaTia.Library.Index
{
	public enum IndexEntryType
	{
		Template,
		Slide,
		Shape,
		Picture,
		TOC,
		Style,
		PowerShape,
		Deck,
		Divider,
		SlideLayout,
		POWER_POINT_FILE,
		POWER_POINT_TEMPLATE_FILE,
		EXCEL_FILE,
		EXCEL_TEMPLATE_FILE
	}
}
