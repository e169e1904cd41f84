/*
 * Applies a style to the slide shapes that the similarity finder matches with the current
 * selection, then shows the tasks in a large pane instead of running them here. The style comes
 * from a library index entry when the command was built from entries, and from a source shape
 * otherwise. The selected shapes and all slide shapes are converted to IShape before matching. The
 * pane title is the localized apply-style text formatted with the style's name.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.FixedResources;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Library.Index;
using CalvaTia.PptApi;
using CalvaTia.StylePainter.Application;
using CalvaTia.StylePainter.Models;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.StylePainter.Commands
{
    public class CommandApplyStyleToSimilar : CommandCustomBase
    {
        private IndexEntry entry;
        private Shape sourceShape;

        public CommandApplyStyleToSimilar(Container container, System.Collections.Generic.IEnumerable<IndexEntry> entries)
          : base(container)
        {
            // Only the first entry is used, and an empty sequence throws at construction.
            Entry = entries.First();
        }

        public CommandApplyStyleToSimilar(Container container, Shape source) : base(container)
        {
SourceShape = source;
        }

        public IndexEntry Entry
        {
            get { return entry; }
            set { entry = value; }
        }

        public Shape SourceShape
        {
            get { return sourceShape; }
            set { sourceShape = value; }
        }

        protected override void ExecuteCore(object value)
        {
            var pptApi = Container.ComponentByType<PptApi.PptApi>();
            var converter = Container.Factory.Create<ShapeConverter>(Container);

            IShape[] selectedParts = pptApi.SelectedShapes().Select(shape => converter.Convert(shape)).ToArray();
            // An empty selection stops the command with an InvalidOperationException carrying the
            // localized select-shape-first text, before any slide shapes are read.
            selectedParts.None().ThrowIfTrue<InvalidOperationException>(Resources.Terms.SelectShapeFirst);

            IShape[] allParts = pptApi.AllSlideShapes().Select(shape => converter.Convert(shape)).ToArray();

            IShape[] similarParts = Container.Factory.Create<SimilarityFinder>().FindSimilarShapes(selectedParts, allParts).ToArray();
            var wc = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;

            var taskFactory = Container.Factory.Create<ApplyStyleTaskFactory>(Container);
            ApplicationTask[] tasks=null;
            string name = string.Empty;

            // Entry stays null when the source-shape constructor was used, so SourceShape then
            // supplies the style and its name.
            if (Entry.IsNotNull())
            {
                var targetShape = Container.Factory.Create<ShapeFinder>().LoadShape(Container, Entry);
                tasks = taskFactory.CreateApplyStyle(targetShape, similarParts).ToArray();
                name = Entry.Title;
            }
            else
            {
                tasks = taskFactory.CreateApplyStyle(SourceShape, similarParts).ToArray();
                // The name shown in the pane comes from the style loaded from the source shape, as
                // Entry.Title does in the other branch.
                name = SourceShape.LoadStyle().Name;
            }

            var view = Container.Factory.Create<ApplyStyleDocument>(Container, wc, tasks, new LocalizedTextFormatted(Resources.Terms.ApplyStyleTo, name));
            wc.ShowView(PaneSize.Big, view);
            view.SelectActiveSlideNode();
        }
    }
}
