/*
 * Event arguments naming the presentation being printed.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Events
{
    public class EventPresentationPrint : EventBase
    {
        public EventPresentationPrint(Presentation presentation)
        {
            Presentation = presentation;
        }

 public Presentation Presentation { get; set; }
    }
}
