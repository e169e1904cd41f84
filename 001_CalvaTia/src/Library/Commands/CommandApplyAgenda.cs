/*
 * Inserts agenda slides from library entries into the active presentation and then refreshes the
 * agenda, all as one undo step. ExecuteCore builds a node from the apply task and an update task
 * wrapped in InvokeLater, and processes it in slices on the UI thread. The command is blocked
 * while the agenda transaction counter is non-zero or the active window is in master view. On
 * error the counter is reset to zero so the command can run again. Subclasses change which agenda
 * slide type is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalvaTia.Agenda;
using CalvaTia.Agenda.Models;
using CalvaTia.Agenda.Tasks;
using CalvaTia.Library.Index;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement;

using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Library.Commands
{
    public class CommandApplyAgenda : CommandCustomBase
    {
        [Inject]
        public CalvaTia.Agenda.Agenda Agenda { get; set; }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        [Inject]
        public WindowManagement.WindowManagement WindowManagement { get; set; }

        public IEnumerable<IndexEntry> Entries { get; set; }

        public CommandApplyAgenda(Container container, IEnumerable<IndexEntry> entries) :
            base(container)
        {
            this.Entries = entries;
            base.Container.ResolveDependencies(this);
        }

        protected override bool CanExecuteCore(object value)
        {
            return this.Agenda.TransactionCounter.Value == 0 && !this.WindowManagement.ActiveWindowContext.Window.IsMasterView();
        }

        protected override void ExecuteCore(object value)
        {
            // The undo entry is named after the command title.
            this.PptApi.StartUndo(this.Title.ToString());
            // The update task is passed as a method rather than a built task, so it is created
            // only when the node reaches it.
            var task = new Node(base.Container, this.CreateAgendaApplyTask(), new InvokeLater(base.Container, this.CreateAgendaUpdateTask));
            base.Container.ProcessSlicedInUiThread(task, this.OnError);
        }

        public virtual IEnumerable<IndexEntry> EntriesWithGroups()
        {
            IEnumerable<IndexEntry> entriesWithGroups = this.Entries;
            // Only the first entry with a non-empty GroupId counts, and entries carrying other
            // group ids do not change the result.
            string groupId = entriesWithGroups.FirstOrDefault((a) => !string.IsNullOrEmpty(a.GroupId))?.GroupId;
            if (!string.IsNullOrEmpty(groupId))
            {
                // Replaces the given entries with every indexed entry of that group, sorted by
                // GroupIndex; picking one slide of a three-slide group yields all three in group
                // order. If the lookup finds nothing, the check below throws.
                entriesWithGroups = base.Container.ComponentByType<Library>().Index.Find(string.Empty, new FilterFieldString(base.Container, IndexEntry.FIELD_GROUP_ID, groupId)).OrderBy((a) => a.GroupIndex).ToArray();
                ThrowUtils.ThrowIfFalse<InvalidOperationException>(entriesWithGroups.Any(), "There are no slides in agenda group");
            }

            return entriesWithGroups;
        }

        public virtual TaskBase CreateAgendaApplyTask()
        {
            // Uses the group-expanded entries and the Undefined slide type, while the subclasses
            // pass Divider or TOC with the entries as given.
            return base.Container.Factory.Create<TasksAgendaApplyFromLibrary>(base.Container, this.EntriesWithGroups(), this.PptApi.Application.ActivePresentation, AgendaSlideType.Undefined).CreateTasks();
        }

        public TaskBase CreateAgendaUpdateTask()
        {
            return base.Container.Factory.Create<TasksAgendaUpdate>(base.Container).CreateTasks();
        }

        protected override void OnError(Exception ex)
        {
            this.Agenda.TransactionCounter.Value = 0;
            base.OnError(ex);
        }
    }
}
