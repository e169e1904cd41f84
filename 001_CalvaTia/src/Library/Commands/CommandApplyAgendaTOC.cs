/*
 * Agenda command variant that applies the library entries with the TOC slide type, passing Entries
 * straight through instead of expanding them to their whole group.
 */
using System.Collections.Generic;

using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Tasks;
using CalvaTia.Library.Index;

using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Library.Commands
{
    public class CommandApplyAgendaTOC : CommandApplyAgenda
    {
        public CommandApplyAgendaTOC(Container container, IEnumerable<IndexEntry> entries) :
            base(container, entries)
        {
        }

        public override TaskBase CreateAgendaApplyTask()
        {
            return base.Container.Factory.Create<TasksAgendaApplyFromLibrary>(base.Container, this.Entries, this.PptApi.Application.ActivePresentation, AgendaSlideType.TOC).CreateTasks();
        }
    }
}
