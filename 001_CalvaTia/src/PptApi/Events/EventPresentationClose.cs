/*
 * Event arguments naming the presentation being closed.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Events
{
    public class EventPresentationClose : EventBase
    {
        public EventPresentationClose(Presentation presentation)
        {
            Presentation = presentation;
        }

 public Presentation Presentation { get; set; }
    }
}
