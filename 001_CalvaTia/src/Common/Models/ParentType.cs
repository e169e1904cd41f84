/*
 * The kinds of container a shape can sit in; None is the zero default.
 */
namespace CalvaTia.Common.Models
{
	public enum ParentType
	{
		None,
		Slide,
		Layout,
		Master,
		Placeholders,
		Table,
		Chart,
		SmartArt,
		Group,
	}
}
