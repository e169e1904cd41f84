using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Models
{
    public partial class AgendaSlideBuilder
    {
        /// <summary>
        /// A builder for the agenda slides that the presentation's settings ask for, dividers when
        /// they are on, else the table of contents; it is initialized at once.
        /// </summary>
        public AgendaSlideBuilder(Container container, DocObj<AgendaEntries> entries, DocumentWindow window)
            : this(container, window.Presentation, AgendaSettings.Create(container, window.Presentation).Dividers.Value ? AgendaSlideType.Divider : AgendaSlideType.TOC)
        {
            Entries = entries;
            Process(CreateTaskInit(), RethrowException);
        }

        public DocObj<AgendaEntries> Entries { get; private set; }
    }
}
