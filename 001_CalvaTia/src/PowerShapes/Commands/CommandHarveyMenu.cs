/*
 * Groups the five Harvey insert commands, states 0/4 through 4/4, under one menu that is enabled
 * only while a window context is active.
 */
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.PowerShapes.Commands
{
	// Insert a Harvey n/m step log
    public class CommandHarveyMenu : CommandMenu
    {
        public CommandHarveyMenu(Container container) : base(container, new IconId("harvey-bell-curve"))
        {
	        Commands.Add(container.Factory.Create<CommandHarveyInsert>(container, 0, 4));
			Commands.Add(container.Factory.Create<CommandHarveyInsert>(container, 1, 4));
			Commands.Add(container.Factory.Create<CommandHarveyInsert>(container, 2, 4));
			Commands.Add(container.Factory.Create<CommandHarveyInsert>(container, 3, 4));
			Commands.Add(container.Factory.Create<CommandHarveyInsert>(container, 4, 4));
        }

        public override bool CanExecute(object parameter)
        {
            // Besides the base checks, a null ActiveWindowContext disables the whole menu, because
            // the insert commands read the presentation from that context.
            return base.CanExecute(parameter) && Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext.IsNotNull();
        }
    }
}
