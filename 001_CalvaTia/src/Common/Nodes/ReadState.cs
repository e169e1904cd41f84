/*
 * The read status of an item; Unread is the zero default, and New is a third state beside Read.
 */
namespace CalvaTia.Common.Nodes
{
	public enum ReadState
	{
		Unread,
		Read,
		New
	}
}
