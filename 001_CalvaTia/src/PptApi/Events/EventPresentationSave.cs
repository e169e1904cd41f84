/*
 * Event arguments naming the presentation being saved.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Events
{
    public class EventPresentationSave : EventBase
    {
        public EventPresentationSave(Presentation presentation)
        {
            Presentation = presentation;
        }

 public Presentation Presentation { get; set; }
    }
}
