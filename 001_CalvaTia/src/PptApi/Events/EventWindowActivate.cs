/*
 * Event arguments carrying the presentation and document window that became active.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Events
{
    public class EventWindowActivate : EventBase
    {
        public EventWindowActivate(Presentation presentation, DocumentWindow documentWindow)
        {
            Presentation = presentation;
            DocumentWindow = documentWindow;
        }

        public Presentation Presentation { get; set; }

        public DocumentWindow DocumentWindow { get; set; }
    }
}
