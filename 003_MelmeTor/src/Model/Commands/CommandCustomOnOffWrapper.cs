/*
 * Adapts any CommandBase to the CommandCustomBase pipeline and copies its title and icon once, at
 * construction. Availability and execution are delegated to the wrapped command, so its Execute
 * runs inside this class's exception guard and between its before and after events.
 */
using MelmeTor.Application.Localization;

namespace MelmeTor.Model.Commands
{
    public class CommandCustomOnOffWrapper : CommandCustomBase
    {
        CommandBase command;
        public CommandCustomOnOffWrapper(Container container, CommandBase command)
            : base(container, command.Title, command.IconId)
        {
            Command = command;
        }

        /// <summary>
        /// Replaces the base check entirely, so only the wrapped command decides availability.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return Command.CanExecute(parameter);
        }

        protected override void ExecuteCore(object parameter)
        {
            Command.Execute(parameter);
        }

        public CommandBase Command
        {
            get { return command; }
            private set { command = value; }
        }
    }
}
