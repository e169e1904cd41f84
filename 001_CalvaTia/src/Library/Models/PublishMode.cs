/*
 * What is published: the whole presentation, which is the default, or only the selected slides.
 */
namespace CalvaTia.Library.Models
{
	public enum PublishMode
	{
		Presentation,
		SelectedSlides
	}
}
