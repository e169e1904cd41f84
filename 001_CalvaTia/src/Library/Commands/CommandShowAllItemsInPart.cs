/*
 * Adds a library filter for the part that holds a given index entry; existing filters stay, as
 * AddFilter is called without ClearFilter first.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Library.Models;
using CalvaTia.Library.Index;

namespace CalvaTia.Library.Commands
{
    public class CommandShowAllItemsInPart : CommandCustomBase
    {
        public CommandShowAllItemsInPart(Container container, IndexEntry entry) : base(container)
        {
            Entry = entry;
        }

        protected override void ExecuteCore(object param)
        {
            var filter = new ItemFilterFactory().CreateFilter(
                Container,
                new PartPath(Entry));

            Container.ComponentByType<CalvaTia.Library.Models.LibraryDocument>().AddFilter(filter);
        }

        public IndexEntry Entry { get; set; }
    }
}
