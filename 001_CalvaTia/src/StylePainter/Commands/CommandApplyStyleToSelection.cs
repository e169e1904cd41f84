/*
 * Applies a library style to the shapes selected in PowerPoint, or inserts the style's shape when
 * nothing is selected. It opens an undo step named after the command's title, converts the
 * selection to IShape, loads the shape for the entry and runs each apply-style task the factory
 * builds for that shape and the selection.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.PptApi;
using CalvaTia.StylePainter.Application;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.StylePainter.Commands
{
    public class CommandApplyStyleToSelection : CommandCustomBase
    {
        private IndexEntry entry;

        public CommandApplyStyleToSelection(Container container, IEnumerable<IndexEntry> entries)
          : base(container)
        {
            // Only the first entry is kept, and an empty sequence makes First throw at
            // construction.
            Entry = entries.First();
        }

        public IndexEntry Entry
        {
            get { return entry; }
            set { entry = value; }
        }

        protected override void ExecuteCore(object value)
        {
            Container.ComponentByType<PptApi.PptApi>().StartUndo(Title.ToString());
            ShapeConverter converter = Container.Factory.Create<ShapeConverter>(Container);
            IEnumerable<IShape> selectedParts = Container.ComponentByType<PptApi.PptApi>().SelectedShapes().Select(shape => converter.Convert(shape));
            // selectedParts is a deferred LINQ query, so Any and the task factory each enumerate
            // it and convert the selection again.
            if (selectedParts.Any())
            {
                var targetShape = Container.Factory.Create<ShapeFinder>().LoadShape(Container, Entry);
                foreach (var t in Container.Factory.Create<ApplyStyleTaskFactory>(Container).CreateApplyStyle(targetShape, selectedParts))
                {
                    t.Apply(Container);
                }
            }
            else Container.Factory.Create<CommandInsertShape>(Container, Entry).Execute(null);
        }
    }
}
