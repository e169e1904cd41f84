/*
 * How current a styles source is; None is the zero default value.
 */
namespace CalvaTia.StylePainter.Models
{
	public enum StylesSourceState
	{
		None,
		UpToDate,
		Outdated,
		Unresolved,
	}
}
