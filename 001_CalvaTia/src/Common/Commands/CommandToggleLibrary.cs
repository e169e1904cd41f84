/*
 * Toggle for the library document with a fixed icon and a hotkey. Before each execution it clears
 * the library search text if the library is not yet visible in the big pane, so a library that is
 * being opened starts with an empty search.
 */
using CalvaTia.Library.Models;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Os;

namespace CalvaTia.Common.Commands
{
    public class CommandToggleLibrary : CommandToggleComponent<LibraryDocument>
    {
        public CommandToggleLibrary(Container container, Hotkey hotkey)
            : base(container, new IconId("clippy"), hotkey)
        {
            BeforeCommandExecuted += DeactivateSearch;
        }

        private void DeactivateSearch(object sender, System.EventArgs e)
        {
            var windowContext = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;

            if (Utils.IsNotNull(windowContext))
            {
                var library = Container.ComponentByType<LibraryDocument>();
                // Visibility is checked in the big pane only, whatever pane the document itself
                // reports.
                if (!windowContext.PaneBySize(PaneSize.Big).IsViewVisible(typeof(LibraryDocument)))
                {

                    library.SearchText.Value = string.Empty;
                }
            }
        }
    }
}
