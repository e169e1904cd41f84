/*
 * A container command whose own Execute does nothing; it holds a CommandCollection of child
 * commands. It is available only when the base allows it and at least one child is present.
 */
using MelmeTor.Application.Localization;

namespace MelmeTor.Model.Commands
{
    public class CommandMenu : CommandBase
    {
        CommandCollection commands;
        public CommandMenu(Container container)
            : base(container)
        {
            Commands = new CommandCollection();
        }

        public CommandMenu(Container container, LocalizedText title, IconId iconId)
            : base(container, title, iconId)
        {
            Commands = new CommandCollection();
        }

        public CommandMenu(Container container, IconId iconId)
            : base(container, iconId)
        {
            Commands = new CommandCollection();
        }

        public override void Execute(object parameter)
        { }

        public override bool CanExecute(object parameter)
        {
            // An empty menu, with Commands.Count of 0, reports false. This class raises no
            // CanExecute change when Commands is replaced or filled.
            return base.CanExecute(parameter) && Commands.Count > 0;
        }

        /// <summary>
        /// Empty hook that subclasses can override, for instance to rebuild Commands.
        /// </summary>
        public virtual void Update() { }

        public CommandCollection Commands
        {
            get { return commands; }
            set { commands = value; }
        }
    }
}
