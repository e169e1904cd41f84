/*
 * Whether a pane is shown normally, the default, or exclusively.
 */
namespace CalvaTia.Limitations.Models
{
	public enum PaneMode
	{
		Normal,
		Exclusive,
	}
}
