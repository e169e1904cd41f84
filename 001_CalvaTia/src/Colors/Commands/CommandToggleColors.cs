/*
 * Toggle command for the colors component's document, shown with the Colors22.png icon and bound
 * to a hotkey.
 */
using CalvaTia.Colors.Models;
using CalvaTia.Common.Commands;
using MelmeTor.Model;
using MelmeTor.Os;

namespace CalvaTia.Colors.Commands
{
    public class CommandToggleColors : CommandToggleComponent<ColorsDocument>
    {
        public CommandToggleColors(Container container, Hotkey hotkey) : base(container, new IconId("Colors22.png"), hotkey) { }
    }
}
