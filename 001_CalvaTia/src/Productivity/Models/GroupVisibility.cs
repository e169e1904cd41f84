/*
 * Where a group is shown: nowhere, the default, on the ribbon, or in a pane.
 */
namespace CalvaTia.Productivity.Models
{
	public enum GroupVisibility
	{
		None,
		Ribbon,
		Pane
	}
}
