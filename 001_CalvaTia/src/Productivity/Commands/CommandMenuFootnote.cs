/*
 * Builds a footnote menu: it creates the add and update footnote commands, registers them in the
 * container, and then looks each one up by type for the menu's own list.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
    public class CommandMenuFootnote : CommandMenu
    {
        public CommandMenuFootnote(Container container) : base(container, new IconId("Command-Icon-Menu-Footnote"))
        {
            Container.Commands.Add(Container.Factory.Create<CommandAddFootnote>(Container));
            Container.Commands.Add(Container.Factory.Create<CommandUpdateFootnote>(Container));

            Commands.Add(Container.CommandByType<CommandAddFootnote>());
            Commands.Add(Container.CommandByType<CommandUpdateFootnote>());
        }
    }
}
