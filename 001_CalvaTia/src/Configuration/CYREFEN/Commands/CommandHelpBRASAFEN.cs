/*
 * Hyperlink command bound to a fixed help address and the help icon; its behaviour comes from
 * CommandHyperlink.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Configuration.CYREFEN.Commands
{
    public class CommandHelpBRASAFEN : CommandHyperlink
    {
        public CommandHelpBRASAFEN(Container container)
            : base(container, "https://docs.example/display/help", new IconId("Evvotix_Icons_Help"))
        {
            
        }
    }
}
