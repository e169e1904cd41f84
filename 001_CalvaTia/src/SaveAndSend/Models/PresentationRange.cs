/*
 * Whether the whole presentation, the default, is affected or only some slides.
 */
namespace CalvaTia.SaveAndSend.Models
{
	public enum PresentationRange
	{
		Presentation,
		Slides
	}
}
