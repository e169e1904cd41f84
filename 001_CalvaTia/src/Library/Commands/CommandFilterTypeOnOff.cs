/*
 * A toggle that shows and switches an entry-type filter on the library document. Its checked state
 * is whether the document has the filter for the type, and checking it replaces any filter in that
 * filter's group. It subscribes to the document's filter collection, so its checked state is
 * re-announced after every filter change, including changes made by other commands.
 */
using System.Collections.Specialized;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using System;

namespace CalvaTia.Library.Commands
{
    public class CommandFilterTypeOnOff : CommandCustomOnOff
    {
        public CommandFilterTypeOnOff(Container container, IndexEntryType type, IconId iconId)
            : base(container, CommandTitle(type), iconId)
        {
            Type = type;
            // This fills the injected Library property; it must run before the subscription below,
            // which dereferences Library.
            Container.ResolveDependencies(this);

            Library.Filters.Children.CollectionChanged += FiltersOnCollectionChanged;
        }

        public static LocalizedText CommandTitle(IndexEntryType type)
        {
            // The key is built from the enum name, so IndexEntryType.Slide gives
            // COMMAND_FILTER_ENTRY_TYPE_Slide.
            return new LocalizedText("COMMAND_FILTER_ENTRY_TYPE_" + type);
        }


        public IndexEntryType Type { get; set; }

        [Inject]
        public LibraryDocument Library { get; set; }

        protected override bool GetIsChecked()
        {
            return Library.HasFilter(GetFilter());
        }

        protected override void SetIsChecked(bool value)
        {
            var filter = GetFilter();
            // The whole group is removed, not just this filter. Turning this type on therefore
            // drops any other filter of the same group first, and turning it off leaves that group
            // empty.
            Library.RemoveFilter(filter.Group);

            if (value)
                Library.AddFilter(GetFilter());
        }

        private ItemFilter GetFilter()
        {
            return new ItemFilterFactory().CreateFilter(Container, Type);
        }

        private void FiltersOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Any add, remove or reset in the filter collection raises the checked-changed
            // notification, so bound views read GetIsChecked again.
            NotifyIsCheckedChanged(null);
        }
    }
}
