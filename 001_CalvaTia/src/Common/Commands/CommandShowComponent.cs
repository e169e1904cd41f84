/*
 * Command that shows the container's TComponent component in the big pane of the active window. It
 * is executable only while window management has an active window context.
 */
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;

namespace CalvaTia.Common.Commands
{
    public class CommandShowComponent<TComponent> : CommandCustomBase where TComponent : Component
    {
        /// <summary>
        /// The title key is "Cmd" followed by the component type name after StripEnd("View") is
        /// applied to it.
        /// </summary>
        public CommandShowComponent(Container container, IconId iconId)
            : this(container, new LocalizedText("Cmd" + typeof(TComponent).Name.StripEnd("View")), iconId) { }

        public CommandShowComponent(Container container, LocalizedText text, IconId iconId)
            : base(container, text, iconId) { }

        /// <summary>
        /// Unlike the first constructor, this one uses the bare component type name as the title
        /// key, with no "Cmd" prefix.
        /// </summary>
        public CommandShowComponent(Container container, IconId iconId, Hotkey hotkey)
            : base(container, new LocalizedText(typeof(TComponent).Name), iconId)
        {
            Hotkeys = new[] { hotkey };
        }

        protected override bool CanExecuteCore(object parameter)
        {
            return Utils.IsNotNull(Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext);
        }

        protected override void ExecuteCore(object parameter)
        {
            Container.ComponentByType<WindowManagement.WindowManagement>().ShowView(PaneSize.Big, Container.ComponentByType<TComponent>());
        }
    }
}
