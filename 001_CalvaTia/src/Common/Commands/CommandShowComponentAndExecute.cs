/*
 * Command that shows a component of the active window and runs one of that component's commands in
 * it. The target command is chosen by matching its title id to the TCommand type name, and this
 * command's own title id is that same name.
 */
using System.Linq;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;

namespace CalvaTia.Common.Commands
{
    public class CommandShowComponentAndExecute<TComponent, TCommand> : CommandCustomBase where TComponent : Component
    {
        public CommandShowComponentAndExecute(Container container, IconId iconId, Hotkey hotkey)
            : base(container, new LocalizedText(typeof(TCommand).Name), iconId)
        {
            Hotkeys = hotkey.ToScalarArray();
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return Utils.IsNotNull(Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext);
        }

        protected override void ExecuteCore(object parameter)
        {
            // The context is read again here instead of relying on CanExecuteCore, because it can
            // be gone by the time the command runs; in that case the else branch only logs.
            var windowContext = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;

            if (Utils.IsNotNull(windowContext))
            {
                // The component comes from the window context's own components, not from the
                // container, so each window supplies its own instance.
                var component = windowContext.Components.ComponentByType<TComponent>();
                var targetCommand = component.Commands.FirstOrDefault(
                    mc => mc.Title.Id == typeof(TCommand).Name);

                // FirstOrDefault may return null here, so the result is checked before it is
                // used.
                if (Utils.IsNotNull(targetCommand) && targetCommand.CanExecute(null))
                {
                    Container.ComponentByType<WindowManagement.WindowManagement>().ShowViewAndExecute(PaneSize.Big, component, targetCommand);
                }
            }
            else
            {
                Logger.Debug("Cannot execute command {0} because there is no active window context.", Title.Id);
            }
        }
    }
}
