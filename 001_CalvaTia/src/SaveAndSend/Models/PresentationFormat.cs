/*
 * The output file format: PDF, the zero default, or PPTX.
 */
namespace CalvaTia.SaveAndSend.Models
{
	public enum PresentationFormat
	{
		Pdf,
		Pptx
	}
}
