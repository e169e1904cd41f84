/*
 * Saves the whole presentation, the selected slides, or the current slide.
 */
namespace CalvaTia.SaveAndSend.PresentationSaver
{
	public interface IPresentationSaver
	{
		void SavePresentation();
		void SaveSelectedSlides();
		void SaveCurrentSlide();
	}
}
