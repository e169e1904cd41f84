/*
 * Inserts one resolved library slide into the active presentation, right after the selected slide,
 * and then moves the view to it. The entry comes from an IIndexEntryResolver, which either wraps
 * the first given entry or is supplied by the caller. Both constructors block execution in master
 * view. Execution resolves the entry and starts an undo entry, then runs the insert, go-to-slide,
 * clipboard-clear and GC steps in order, sliced on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using CalvaTia.Library.Tasks;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;
using GC = MelmeTor.Threading.Tasks.GC;

namespace CalvaTia.Library.Commands
{
    public class CommandInsertSlide : CommandCustomBase
    {
        private bool isKeepingSourceFormatting;
        private IIndexEntryResolver indexEntryResolver;

        public CommandInsertSlide(Container container, IEnumerable<IndexEntry> entries)
            : base(container)
        {
            // Only the first entry is wrapped; First throws on an empty sequence.
            IndexEntryResolver = new IndexEntryResolverDirect(entries.First());
            ExecuteConditions = new[] { new NotCondition(new IsInMasterViewCondition(Container)) };
        }

        public CommandInsertSlide(Container container, LocalizedText title, IconId iconId,
            IIndexEntryResolver entryResolver)
            : base(container, title, iconId)
        {
            IndexEntryResolver = entryResolver;
            ExecuteConditions = new[] { new NotCondition(new IsInMasterViewCondition(Container)) };
        }

        public bool IsKeepingSourceFormatting
        {
            get { return isKeepingSourceFormatting; }
            set { isKeepingSourceFormatting = value; }
        }

        public IIndexEntryResolver IndexEntryResolver
        {
            get { return indexEntryResolver; }
            set { indexEntryResolver = value; }
        }

        // Settings the presentation builder hands on with each slide it inserts.
        public IndexEntry Template { get; set; }
        public ImageHints ImageFormatting { get; set; }
        public bool ActivateReplaceTextWidthTemplate { get; set; }
        public string TemplateLanguage { get; set; }

        protected override void ExecuteCore(object value)
        {
            var entry = IndexEntryResolver.Resolve();
            // An entry that cannot be resolved aborts before any undo entry or task is created,
            // and the message includes the resolver's ToString text.
            ThrowUtils.ThrowIfNull<InvalidOperationException>(entry, string.Format("Cannot resolve entry '{0}'.", IndexEntryResolver.ToString()));
            Container.ComponentByType<PptApi.PptApi>().StartUndo(Title.ToString());

            var context = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;
            var window = context.Window;

            // The new slide goes right after the selection: with slide 3 selected, slideIndex is
            // 4, so the slide is inserted at position 4 and the view then goes to slide 4.
            var slideIndex = window.SelectedSlideIndex() + 1;

            // The insert task receives IsKeepingSourceFormatting, and the go-to step captures the
            // window and slideIndex worked out above.
            var node = new Node(Container,
                new TaskInsertSlide(Container, entry, context.Presentation, slideIndex, IsKeepingSourceFormatting),
                new Invoke(Container, () => window.View.GotoSlide(slideIndex)),
                new ClearClipboard(Container),
                new GC(Container));

            ThreadUtils.ProcessSlicedInUiThread(Container, node, OnError);
        }
    }
}
