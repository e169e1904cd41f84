/*
 * Builds a menu of five on/off filter commands, one each for the template, slide, deck, shape and
 * TOC entry types. Each command is created through the container's factory with its own icon.
 */
using CalvaTia.Library.Index;
using CalvaTia.Library.Properties;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Commands
{
    public class CommandFilterTypeMenu : CommandMenu
    {
        public CommandFilterTypeMenu(Container container)
            : base(container)
        {
            // The factory gets the container, the entry type and the icon for each toggle, and the
            // order of these Add calls sets the order of the menu.
            Commands.Add(Container.Factory.Create<CommandFilterTypeOnOff>(container, IndexEntryType.Template, new IconId(FilterIcons.xml_images_Filter_Template_7)));
            Commands.Add(Container.Factory.Create<CommandFilterTypeOnOff>(container, IndexEntryType.Slide, new IconId(FilterIcons.xml_images_Filter_Slide_16)));
            Commands.Add(Container.Factory.Create<CommandFilterTypeOnOff>(container, IndexEntryType.Deck, new IconId(FilterIcons.xml_images_Filter_Deck_9)));
            Commands.Add(Container.Factory.Create<CommandFilterTypeOnOff>(container, IndexEntryType.Shape, new IconId(FilterIcons.xml_images_Filter_Shape_9)));
            Commands.Add(Container.Factory.Create<CommandFilterTypeOnOff>(container, IndexEntryType.TOC, new IconId(TocIcons.ms_res__16_1_icons_Filter_Toc_5)));
        }
    }
}
