/*
 * How warnings are grouped; Undefined is the zero default, distinct from None.
 */
namespace CalvaTia.Proofing.Warnings
{
	public enum GroupingType
	{
		Undefined,
		None,
		Slide,
		Category,
		Persistent,
		Tools
	}
}
