using CalvaTia.Common.Commands;
using CalvaTia.Productivity.Models;
using MelmeTor.Model;
using MelmeTor.Os;

namespace CalvaTia.Productivity.Commands
{
    /// <summary>
    /// Toggles the productivity side pane, with the given hotkey.
    /// </summary>
    public class CommandToggleProductivity : CommandToggleComponent<ProductivityDocument>
    {
        public CommandToggleProductivity(Container container, Hotkey hotkey) : base(container, new IconId("Productivity22.png"), hotkey) { }
    }
}
