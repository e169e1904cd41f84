/*
 * The progress of an asynchronous load: Initial, Requested or End.
 */
namespace CalvaTia.Library.Models
{
	public enum AsyncLoadState
	{
		Initial,
		Requested,
		End
	}
}
