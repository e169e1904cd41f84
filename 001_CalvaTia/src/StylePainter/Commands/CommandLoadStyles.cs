/*
 * Replaces the style layouts of the active presentation with those of a library part and records
 * where they came from. The constructor keeps the first index entry and resolves Library and
 * WindowManagement through injection. ExecuteCore builds one node whose tasks run in order. It
 * deletes the existing style layouts, then copy-pastes each of the part's style layouts and
 * creates a linked copy. It clears the clipboard, runs a garbage collection step, and rewrites the
 * presentation's styles-source tag with the entry and the part's file date. CreateTasksCopyPaste
 * is virtual and is overridden in CommandLoadStylesKeepSourceFormatting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.FixedResources;
using CalvaTia.Common.Tasks;
using CalvaTia.Library;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.StylePainter.Models;
using CalvaTia.StylePainter.Tasks;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;
using MsoIds = CalvaTia.PptApi.Extensions.MsoIds;
using GC = MelmeTor.Threading.Tasks.GC;
using Resources = MelmeTor.FixedResources.Resources;

namespace CalvaTia.StylePainter.Commands
{
    public partial class CommandLoadStyles : CommandCustomBase
    {
        private IndexEntry indexEntry;
        private Library.Library library;
        private WindowManagement.WindowManagement windowManagement;

        public CommandLoadStyles(Container container, IEnumerable<IndexEntry> entries)
          : base(container)
        {
            // An empty entries sequence fails here with the localized select-style-first text, not
            // with the exception First would raise.
            entries.Any().ThrowIfFalse<InvalidOperationException>(Resources.Terms.SelectStyleFirst);
            IndexEntry = entries.First();
            Container.ResolveDependencies(this);
        }

        public IndexEntry IndexEntry
        {
            get { return indexEntry; }
            set { indexEntry = value; }
        }

        protected override void ExecuteCore(object value)
        {
            var partPath = new PartPath(IndexEntry);
            var windowContext = WindowManagement.ActiveWindowContext;
            // The layouts and the file date are read while this array is built. A part without
            // style layouts, or a part that cannot be found, therefore throws before any task
            // runs, including the delete.
            var node = new Node(Container, needsInitCall: false, retries: 0, tasks:
                new TaskBase[]{
                                  createDeleteStyleLayout(windowContext),
                                  CreateTasksCopyPaste(getLayouts(partPath), windowContext),
                                  new ClearClipboard(Container),
                                  new GC(Container),
                                  createReloadStyleTimeStamp(windowContext, getPresentationFileDate(partPath))});
            this.ProcessSlicedInUiThread(node, OnError);
        }

        public virtual TaskBase CreateTasksCopyPaste(IEnumerable<CustomLayout> layouts, WindowContext windowContext)
        {
            var queue = new Node(Container);
            // Each layout gets its own node that pastes it into the active presentation and then
            // creates its linked copy. The Invoke defers createCreateLinkedCopy until that step is
            // reached, after the paste.
            queue.AddNodeRange(
                layouts.Select(
                    layout =>
                    new Node(Container, needsInitCall: false, retries: 0,
                             tasks: new TaskBase[]
                                    {
                                        new TaskCopyPaste(Container, layout, windowContext.Presentation),
                                        new Invoke(Container, () => createCreateLinkedCopy(layout, windowContext))
                                    }
                                    ))
                );
            return queue;
        }

        private TaskBase createDeleteStyleLayout(WindowContext windowContext)
        {
            return new TaskDeleteStyleLayouts(Container, windowContext.Presentation);
        }

        private CustomLayout[] getLayouts(PartPath partPath)
        {
            // The part's presentation is requested from the library here, and having no style
            // layouts is treated as unable to create the link.
            var layouts = Library.Parts.RequestPresentation(partPath).StyleLayouts().ToArray();
            if (!layouts.Any())
            {
                ThrowUtils.Throw<InvalidOperationException>(Resources.Terms.CannotCreateLink);
            }
            return layouts;
        }

        private DateTime getPresentationFileDate(PartPath partPath)
        {
            LibraryPart part = Library.Parts.PartById(partPath.ID);
            // A missing part throws FileNotFoundException, and its message carries the hash of the
            // part id from CalculateIDHash.
            part.ThrowIfNull<FileNotFoundException>(Resources.Terms.PartCouldNotBeFound, partPath.CalculateIDHash(Container));
            return part.FileDate;
        }

        private TaskBase createReloadStyleTimeStamp(WindowContext windowContext, DateTime fileDate)
        {
            return new Invoke(Container, () =>
            {
                // Any earlier tag value is deleted first, then the entry is stored together with
                // the file date read when ExecuteCore built the node.
                windowContext.Presentation.Tags.Delete(StylesSourceTag.Key);
                windowContext.Presentation.Tags.Add(StylesSourceTag.Key, new StylesSourceTag(IndexEntry, fileDate).ToString());
            });
        }

        [Inject]
        public Library.Library Library
        {
            get { return library; }
            set { library = value; }
        }

        [Inject]
        public WindowManagement.WindowManagement WindowManagement
        {
            get { return windowManagement; }
            set { windowManagement = value; }
        }
    }
}
