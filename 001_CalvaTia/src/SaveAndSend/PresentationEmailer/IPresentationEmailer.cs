/*
 * Sends the whole presentation, the selected slides, or the current slide by email.
 */
namespace CalvaTia.SaveAndSend.PresentationEmailer
{
	public interface IPresentationEmailer
	{
		void SendPresentation();
		void SendSelectedSlides();
		void SendCurrentSlide();
	}
}
