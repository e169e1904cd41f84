/*
 * Loads styles as CommandLoadStyles does but changes the per-layout step. Instead of pasting each
 * layout, it only creates the linked copy, wrapped in a Retry. The Retry pairs that copy with a
 * second task that switches the window to master view, gets or creates a style layout in the
 * active presentation, and then creates the linked copy again.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Index;
using CalvaTia.StylePainter.Tasks;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.StylePainter.Commands
{
    public class CommandLoadStylesKeepSourceFormatting : CommandLoadStyles
    {
        public CommandLoadStylesKeepSourceFormatting(Container container, IEnumerable<IndexEntry> entries)
          : base(container, entries)
        { }

        /// <summary>
        /// Unlike the base version, no TaskCopyPaste is queued, so the source layouts are not
        /// pasted into the presentation before linking.
        /// </summary>
        public override TaskBase CreateTasksCopyPaste(IEnumerable<CustomLayout> layouts, WindowContext windowContext)
        {
            var queue = new Node(Container);
            queue.AddNodeRange(
                layouts.Select(
                    layout => createCopyPaste(layout, windowContext)));
            return queue;
        }

        private TaskBase createCopyPaste(CustomLayout layout, WindowContext windowContext)
        {
            return new Node(Container, new Retry(Container, new Invoke(Container, () => createCreateLinkedCopy(layout, windowContext)),
                                                 new Invoke(Container, () => createReCreateLinkedCopy(layout, windowContext))
                                           ));
        }

        private TaskBase createReCreateLinkedCopy(CustomLayout layout, WindowContext windowContext)
        {
            // The three steps stay in this order, so the master view is set and the style layout
            // exists before the linked copy is attempted again.
            return new Node(Container, new TaskSetWindowMasterView(Container),
                                       new TaskGetOrCreateStyleLayout(Container, windowContext.Presentation, new DocObj<CustomLayout>(Container)),
                                       new Invoke(Container, () => createCreateLinkedCopy(layout, windowContext)));
        }
    }
}
