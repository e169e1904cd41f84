using System;
using System.Windows;

namespace MelmeTor.UI.ViewManager
{
    /// <summary>
    /// Links model types to the views that show them and keeps the views' windows.
    /// </summary>
    public interface IViewRegistry
    {
        void RegisterView(Type modelType, Type viewType, bool cache = false,
                          WindowAlignmentVertical vertical = WindowAlignmentVertical.Center,
                          WindowAlignmentHorizontal horizontal = WindowAlignmentHorizontal.Center,
                          bool allowUnload = true, Action<WindowBase> onAfterShow = null);

        ViewRegistryEntry EntryByModelType(Type modelType);

        // The window as an object: a WPF type in this signature keeps every registry from loading where WPF is
        // missing (Mono), though only showing a window needs it.
        ViewRegistryEntry EntryByCachedWindow(object window);

        void Preload(Type modelType);

        void Preload(object model);

        void UnloadAllWindows();

        void UnloadWindow(Type modelType);
    }
}
