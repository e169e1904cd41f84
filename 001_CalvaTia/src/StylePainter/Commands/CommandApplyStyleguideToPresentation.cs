/*
 * Builds styleguide-apply tasks for the first selected library entry and shows them in a big pane
 * of the active window, titled with the entry's file. Unlike the style command, it looks up
 * WindowManagement from the container when it runs. It also shows the view without checking
 * whether any tasks were produced.
 */
#region

using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.StylePainter.Application;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

#endregion

namespace CalvaTia.StylePainter.Commands
{
    public class CommandApplyStyleguideToPresentation : CommandCustomBase
    {
        public CommandApplyStyleguideToPresentation(Container container, IEnumerable<IndexEntry> entries)
            : base(container)
        {
            // LINQ's First() throws if no entries are passed.
            Entry = entries.First();
        }


        public IndexEntry Entry { get; set; }


        protected override void ExecuteCore(object value)
        {
            var context  = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;
            var factory  = Container.Factory.Create<ApplyStyleTaskFactory>(Container);
            // There is no empty check, so the view is created even when the array holds zero
            // tasks.
            var tasks    = factory.CreateApplyStyleguideToPresentation(Entry).ToArray();

            var screen   = Container.Factory.Create<ApplyStyleDocument>(Container, context, tasks, new LocalizedTextFormatted("ui.styleguide-applied", Entry.File));

            context.ShowView(PaneSize.Big, screen);
        }
    }
}
