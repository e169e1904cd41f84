using System;

namespace MelmeTor.UI.ViewManager
{
    /// <summary>
    /// Creates the window of a registered view. ViewRegistry unloads its unloadable windows when
    /// WindowRefreshNeeded is raised, so they are created again on their next show.
    /// </summary>
    public interface IWindowFactory
    {
        event EventHandler WindowRefreshNeeded;

        WindowBase CreateWindow(ViewRegistryEntry entry);
    }
}
