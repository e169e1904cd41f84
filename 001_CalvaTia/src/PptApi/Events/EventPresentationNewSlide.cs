/*
 * Event arguments carrying the slide that was added.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Events
{
    public class EventPresentationNewSlide : EventBase
    {
        public EventPresentationNewSlide(Slide slide)
        {
            Slide = slide;
        }

        public Slide Slide { get; set; }
    }
}
