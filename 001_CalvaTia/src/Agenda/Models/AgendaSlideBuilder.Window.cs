using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Models
{
    public partial class AgendaSlideBuilder
    {
        /// <summary>
        /// A builder for the agenda slides of one type in the window's presentation; it is
        /// initialized at once.
        /// </summary>
        public AgendaSlideBuilder(Container container, DocObj<AgendaEntries> entries, DocumentWindow window, AgendaSlideType type)
            : this(container, window.Presentation, type)
        {
            Entries = entries;
            Process(CreateTaskInit(), RethrowException);
        }

        public DocObj<AgendaEntries> Entries { get; private set; }
    }
}
