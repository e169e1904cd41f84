/*
 * A menu of on/off commands, each carrying an ILibraryGrouper as its value; SelectedGrouper
 * exposes the value of the selected command. The first constructor offers three groupers
 * (category, type and file) with localized titles, tooltips and resource icons. The second wraps
 * one given grouper with empty text and icon. Both constructors set IsAtLeastOneSelected before
 * adding their commands.
 */
using CalvaTia.Library.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Commands
{
    public class CommandGroupingTypeMenu : CommandMenuOnOff
    {
        public CommandGroupingTypeMenu(Container container)
            : base(container, new LocalizedText("LIBRARY_GROUPING_TYPE_COMMAND_GROUPER"), IconId.Empty)
        {
            IsAtLeastOneSelected = true;

            // Each entry is created through the factory from the container, title, tooltip, icon
            // and grouper; the grouper is what SelectedGrouper later returns when that entry is
            // selected.
            Commands.Add(Container.Factory.Create<CommandCustomOnOffValue<ILibraryGrouper>>(
                container,
                new LocalizedText("LIBRARY_GROUPING_TYPE_COMMAND_GROUPER_CATEGORY"),
                new LocalizedText("TOOLTIP_LIBRARY_GROUPING_TYPE_COMMAND_GROUPER_CATEGORY"),
                new IconId("ms-res:/16/1/PresentationIcons/EntryGrouped_Category.xml"),
                new LibraryGrouperCategory(Container)));
            Commands.Add(Container.Factory.Create<CommandCustomOnOffValue<ILibraryGrouper>>(
                container,
                new LocalizedText("LIBRARY_GROUPING_TYPE_COMMAND_GROUPER_TYPE"),
                new LocalizedText("TOOLTIP_LIBRARY_GROUPING_TYPE_COMMAND_GROUPER_TYPE"),
                new IconId("ms-res:/16/1/PresentationIcons/EntryGrouped_Type.xml"),
                new LibraryGrouperType(Container)));
            Commands.Add(Container.Factory.Create<CommandCustomOnOffValue<ILibraryGrouper>>(
                container,
                new LocalizedText("LIBRARY_GROUPING_TYPE_COMMAND_GROUPER_FILE"),
                new LocalizedText("TOOLTIP_LIBRARY_GROUPING_TYPE_COMMAND_GROUPER_FILE"),
                new IconId("ms-res:/16/1/PresentationIcons/EntryGrouped_Item.xml"),
                new LibraryGrouperFile(Container)));
        }

        public CommandGroupingTypeMenu(Container container, ILibraryGrouper grouper)
            : base(container, LocalizedText.Empty, IconId.Empty)
        {
            IsAtLeastOneSelected = true;

            // Only one command is added, so this menu can only ever select the grouper passed in.
            Commands.Add(Container.Factory.Create<CommandCustomOnOffValue<ILibraryGrouper>>(
                Container,
                LocalizedText.Empty,
                LocalizedText.Empty,
                IconId.Empty,
                grouper));
        }

        public virtual ILibraryGrouper SelectedGrouper
        {
            // The as-cast yields null when nothing is selected or the selected command is of
            // another type, and the ?. then returns null instead of throwing.
            get { return (SelectedCommand as CommandCustomOnOffValue<ILibraryGrouper>)?.Value; }
        }
    }
}
