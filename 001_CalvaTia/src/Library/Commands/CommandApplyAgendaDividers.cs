/*
 * Agenda command variant that applies the library entries as Divider slides, passing Entries
 * straight through without expanding them to their whole group as the base command does.
 */
using System.Collections.Generic;

using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Tasks;
using CalvaTia.Library.Index;

using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Library.Commands
{
    public class CommandApplyAgendaDividers : CommandApplyAgenda
    {
        public CommandApplyAgendaDividers(Container container, IEnumerable<IndexEntry> entries) :
            base(container, entries)
        {
        }

        public override TaskBase CreateAgendaApplyTask()
        {
            return base.Container.Factory.Create<TasksAgendaApplyFromLibrary>(base.Container, this.Entries, this.PptApi.Application.ActivePresentation, AgendaSlideType.Divider).CreateTasks();
        }
    }
}
