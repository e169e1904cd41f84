/*
 * The vertical position of text; None, the zero default, is the normal baseline.
 */
namespace CalvaTia.Common.Models
{
	public enum SubSuperscript
	{
		None,
		Subscript,
		Superscript
	}
}
