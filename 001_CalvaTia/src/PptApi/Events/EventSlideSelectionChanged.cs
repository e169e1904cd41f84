/*
 * Event arguments carrying the slide range of the new selection.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Events
{
    public class EventSlideSelectionChanged : EventBase
    {
        public EventSlideSelectionChanged(SlideRange slideRange)
        {
            SlideRange = slideRange;
        }

        public SlideRange SlideRange { get; set; }
    }
}
