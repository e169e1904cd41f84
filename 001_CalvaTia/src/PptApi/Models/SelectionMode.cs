/*
 * How shapes are being selected; OneByOne is the zero default value.
 */
namespace CalvaTia.PptApi.Models
{
	public enum SelectionMode
	{
		OneByOne,
		Multiple,
		Undecided,
		ShapesSelected
	}
}
