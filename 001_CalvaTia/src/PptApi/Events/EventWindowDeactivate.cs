/*
 * Carries the presentation and document window involved in a window-deactivate event; the
 * constructor fills both, and both properties stay writable afterwards.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Events
{
    public class EventWindowDeactivate : EventBase
    {
        private Presentation _presentation;
        private DocumentWindow _documentWindow;

        public Presentation Presentation
        {
            get { return _presentation; }
            set { _presentation = value; }
        }

        public DocumentWindow DocumentWindow
        {
            get { return _documentWindow; }
            set { _documentWindow = value; }
        }

        public EventWindowDeactivate(Presentation presentation, DocumentWindow documentWindow)
        {
            Presentation = presentation;
            DocumentWindow = documentWindow;
        }
    }
}
