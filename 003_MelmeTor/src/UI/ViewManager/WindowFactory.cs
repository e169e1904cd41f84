using System;

namespace MelmeTor.UI.ViewManager
{
    /// <summary>
    /// Creates a view's window with its parameterless constructor and gives it the entry's
    /// alignment, which ViewRegistryEntry.Align later applies. It never asks for a refresh itself.
    /// </summary>
    public class WindowFactory : IWindowFactory
    {
        public event EventHandler WindowRefreshNeeded;

        public virtual WindowBase CreateWindow(ViewRegistryEntry entry)
        {
            var window = (WindowBase)Activator.CreateInstance(entry.ViewType);
            window.AlignmentVertical = entry.Vertical;
            window.AlignmentHorizontal = entry.Horizontal;
            return window;
        }
    }
}
