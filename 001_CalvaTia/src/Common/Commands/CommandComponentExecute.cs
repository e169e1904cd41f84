/*
 * Command that forwards to another command: it looks up the TComponent component in the container
 * and picks the first of its commands whose title id equals the simple type name of TCommand.
 * CanExecuteCore and ExecuteCore each resolve that target again, so nothing about it is cached
 * between calls.
 */
using System.Linq;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;

namespace CalvaTia.Common.Commands
{
    public class CommandComponentExecute<TComponent, TCommand> : CommandCustomBase where TComponent : Component
    {
        private Component component;
        private CommandBase command;


        public CommandComponentExecute(Container container)
            : this(container, null)
        { }

        public CommandComponentExecute(Container container, Hotkey hotkey)
            : base(container, new LocalizedText("CommandComponentExecute"), IconId.Empty)
        {
            if (Utils.IsNotNull(hotkey))
            {
                Hotkeys = new[] { hotkey };
            }
        }

        protected override bool CanExecuteCore(object parameter)
        {
            var targetCommand = GetTargetCommand();

            return Utils.IsNotNull(targetCommand) && targetCommand.CanExecute(parameter);
        }

        protected override void ExecuteCore(object parameter)
        {
            var targetCommand = GetTargetCommand();

            if (Utils.IsNotNull(targetCommand) && targetCommand.CanExecute(null))
            {
                targetCommand.Execute(null);
            }
        }

        /// <summary>
        /// Matching compares Title.Id with typeof(TCommand).Name, so for a TCommand class named
        /// CommandUndo only a command whose title id is "CommandUndo" matches. With no match this
        /// returns null, and both callers then treat the command as not executable.
        /// </summary>
        private CommandBase GetTargetCommand()
        {
            return Container.ComponentByType<TComponent>().Commands.FirstOrDefault(mc => mc.Title.Id == typeof(TCommand).Name);
        }

        public Component Component
        {
            get { return component; }
            set { component = value; }
        }

        public CommandBase Command
        {
            get { return command; }
            set { command = value; }
        }
    }
}
