/*
 * The lifecycle state of a shape wrapper; New is the zero default value.
 */
namespace CalvaTia.Common.Models
{
	public enum ShapeState
	{
		New,
		Normal,
		Dirty,
		Deleted
	}
}
