/*
 * Builds apply-style tasks for the first selected library entry and shows them in a big pane of
 * the active window, titled with the entry's title. If no tasks are produced, it posts an error
 * message instead. The message uses this command's type as its source, so a later successful run
 * can clear it first.
 */
#region

using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.StylePainter.Application;
using CalvaTia.UiHub;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

#endregion

namespace CalvaTia.StylePainter.Commands
{
    public class CommandApplyStyleToPresentation : CommandCustomBase
    {
        public CommandApplyStyleToPresentation(Container container, IEnumerable<IndexEntry> entries)
            : base(container)
        {
            // Only the first entry is kept; LINQ's First() throws if the sequence is empty.
            Entry = entries.First();

            // Runs after Entry is set and resolves the [Inject] properties below, which
            // ExecuteCore and the message helpers rely on.
            Container.ResolveDependencies(this);
        }


        public IndexEntry Entry { get; set; }

        [Inject]
        public UiHub.UiHub UiHub { get; set; }

        [Inject]
        public WindowManagement.WindowManagement WindowManagement { get; set; }


        protected override void ExecuteCore(object value)
        {
            var factory = Container.Factory.Create<ApplyStyleTaskFactory>(Container);

            // ToArray materializes the tasks once, so the Any check and the view work on the same
            // set.
            var tasks   = factory.CreateApplyStyleToPresentation(Entry).ToArray();

            if(tasks.Any())
            {
                // Clears a no-slides error left by an earlier run before the view is shown.
                HideMessage();

                var context = WindowManagement.ActiveWindowContext;
                var screen  = Container.Factory.Create<ApplyStyleDocument>(Container, context, tasks, new LocalizedTextFormatted("ui.style-applied", Entry.Title));

                context.ShowView(PaneSize.Big, screen);
            }
            else
                ShowNoSlidesError();
        }


        private void ShowNoSlidesError()
        {
            // Registers this command's type as the message source, which is how HideMessage finds
            // and removes it.
            UiHub.Display.AddMessage(new TextMessage(Container, Icons.Error, ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE,
                new LocalizedTextFormatted(GetType().Name + ".NoSlidesInLibraryDocument", Entry.Title), typeof(CommandApplyStyleToPresentation), typeof(LibraryDocument)));
        }


        private void HideMessage()
        {
            UiHub.Display.RemoveMessageBySource(typeof(CommandApplyStyleToPresentation));
        }
    }
}
