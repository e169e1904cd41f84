/*
 * Whether the complete ribbon, the zero default, is shown, or none of it.
 */
namespace CalvaTia.Ribbon.Models
{
	public enum RibbonStyle
	{
		Complete,
		None
	}
}
