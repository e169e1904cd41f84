/*
 * Inserts all slides of a library file into the active presentation. ExecuteCore chains steps in a
 * Node that is processed sliced on the UI thread, with OnError as the error handler. The steps run
 * in this order: the OpenFileConvert and TargetWindowPasteSlides delegates, a Retry around
 * RetryPasteSlides, a RestoreFormats call, clearing the clipboard, and a GC step. Paste is virtual
 * and is overridden by the keep-source-formatting variant.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;
using MelmeTor.UI.ViewManager;
using GC = MelmeTor.Threading.Tasks.GC;

namespace CalvaTia.Library.Commands
{
    public partial class CommandInsertAllSlidesFromFile : CommandCustomBase
    {
        /// <summary>
        /// Only the first entry is used; First throws on an empty sequence.
        /// </summary>
        public CommandInsertAllSlidesFromFile(Container container, IEnumerable<Index.IndexEntry> entries)
            : this(container, new PartPath(entries.First()))
        {
        }

        public CommandInsertAllSlidesFromFile(Container container, PartPath path)
            : base(container)
        {
            Path = path;
        }

        public PartPath Path { get; set; }

        protected override bool CanExecuteCore(object parameter)
        {
            // The command is disabled while the active window shows master view.
            return !Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.Window.IsMasterView(); // Not in master view
        }

        protected override void ExecuteCore(object param)
        {
            Presentation targetPresentation = null;
            DocumentWindow targetWindow = null;
            var index = 1;
            HashSet<Slide> previousSlides = null;

            // The RestoreFormats lambda captures the local variables, so it reads
            // targetPresentation and previousSlides when that step runs, not when the node is
            // built.
            var node = new Node(Container, new Invoke(Container, OpenFileConvert),
                new Invoke(Container, TargetWindowPasteSlides), new Retry(Container, RetryPasteSlides),
                new Invoke(Container, () => RestoreFormats(targetPresentation, previousSlides)), new ClearClipboard(Container),
                new GC(Container));

            ThreadUtils.ProcessSlicedInUiThread(Container, node, OnError);
        }

        public virtual void Paste(Presentation presentation, int index)
        {
            // Slides.Paste inserts the clipboard's slides at the given 1-based position.
            presentation.Slides.Paste(index);
        }
    }
}
