/*
 * Builds the commands offered when the user clicks one or more index entries. Commands registered
 * for the entries' combined types come first. Edit, show-all and explorer commands for the first
 * entry follow, and the edit and explorer ones are left out while the library is read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Library.Index;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Commands
{
    public partial class IndexEntryCommandFactory : Base
    {
        public IEnumerable<CommandBase> CommandsForClick(IEnumerable<IndexEntry> items)
        {
            var indexEntryTypes = items.Select(i => i.Type).Distinct().ToArray();
            // Takes the first association whose key holds every distinct item type. For example,
            // types {Slide, Template} match a key that contains both, even if it holds others.
            // First throws if no key covers them.
            var commandType = FilterSuppressedCommands(Associations.First(kv => indexEntryTypes.Intersect(kv.Key).Count() == indexEntryTypes.Length).Value);

            foreach (var type in commandType)
                yield return (CommandBase)Container.Factory.CreateByType(type, Container, items);

            var isReadOnly = Container.ComponentByType<Library>().IsReadOnly.Value;
            // Items must not be empty: an empty set matches the first association, but First
            // throws here.
            var first = items.First();
            if (!isReadOnly)
                yield return Container.Factory.Create<CommandEditItem>(Container, first);
            yield return Container.Factory.Create<CommandShowAllItemsInPart>(Container, first);
            if (!isReadOnly)
                yield return Container.Factory.Create<CommandShowPartInExplorer>(Container, first);
        }
    }
}
