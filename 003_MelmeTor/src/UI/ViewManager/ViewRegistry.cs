using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Extensions;

namespace MelmeTor.UI.ViewManager
{
    public class ViewRegistry : Component, IViewRegistry
    {
        private readonly Dictionary<Type, ViewRegistryEntry> _viewRegistryEntries = new Dictionary<Type, ViewRegistryEntry>();

        public ViewRegistry(Container container) 
            : this(container, new WindowFactory())
        {
        }

        public ViewRegistry(Container container, IWindowFactory factory)
            :base(container)
        {
            WindowFactory = factory;

            WindowFactory.WindowRefreshNeeded += WindowFactoryOnWindowRefreshNeeded;
        }
        #region IViewRegistry Members

        public void RegisterView(Type modelType, Type viewType, bool cache = false,
                                 WindowAlignmentVertical vertical = WindowAlignmentVertical.Center,
                                 WindowAlignmentHorizontal horizontal = WindowAlignmentHorizontal.Center,
                                 bool allowUnload = true, Action<WindowBase> onAfterShow = null)
        {
            // Registering a model type again replaces its earlier entry. The cache flag sets both
            // keep flags, so a cached view keeps its window and its DataContext after hiding.
            _viewRegistryEntries[modelType] = new ViewRegistryEntry
                    {
                        ModelType = modelType,
                        ViewType = viewType,
                        KeepViewAfterHide = cache,
                        KeepModelViewLinkAfterHide = cache,
                        Vertical = vertical,
                        Horizontal = horizontal,
                        AllowUnload = allowUnload,
                        OnAfterShow = onAfterShow,
                    };
        }

        public ViewRegistryEntry EntryByModelType(Type modelType)
        {
            // Tries the exact type first, then each base type, so a derived model uses the nearest
            // registered ancestor's entry. Throws if none is registered.
            foreach (var type in modelType.TypeAndBaseTypes())
            {
                if (_viewRegistryEntries.ContainsKey(type))
                {
                    return _viewRegistryEntries[type];
                }
            }
            
            throw new NotSupportedException(string.Format("Tried to show unregistered window for model {0}", modelType.Name));
        }

        public ViewRegistryEntry EntryByCachedWindow(object window)
        {
            return _viewRegistryEntries.Values.FirstOrDefault(x => x.Window == window);
        }
            
        public void Preload(Type modelType)
        {
            var entry = EntryByModelType(modelType);
            entry.Window = WindowFactory.CreateWindow(entry);
        }

        public void Preload(object model)
        {
            var entry = EntryByModelType(model.GetType());
            // Forced on so the DataContext set here survives the first hide.
            entry.KeepModelViewLinkAfterHide = true;
            var window = WindowFactory.CreateWindow(entry);
            entry.Window = window;
            window.DataContext = model;
        }

        public void UnloadAllWindows()
        {
            foreach (var entry in _viewRegistryEntries.Values.Where(x => x.AllowUnload))
            {
                // Passes the registered type itself, so the lookup matches this entry directly.
                UnloadWindow(entry.ModelType);
            }
        }

        public void UnloadWindow(Type modelType)
        {
            try
            {
                var windowRegistryEntry = EntryByModelType(modelType);

                if (windowRegistryEntry == null || windowRegistryEntry.Window == null)
                    return;

                UnloadWindowOf(windowRegistryEntry);
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, including the lookup throwing for an
                // unregistered type.
                Logger.LogException(ex);
            }
        }

        /// <summary>The WPF part of UnloadWindow, in its own method so that an entry without a window needs no WPF.</summary>
        void UnloadWindowOf(ViewRegistryEntry windowRegistryEntry)
        {
            var window = (WindowBase)windowRegistryEntry.Window;

            // The handlers are removed before Hide, so the visibility handler does not run for
            // this hide. The window is closed and dropped even when the entry would keep it.
            window.Loaded -= WindowOnLoaded;
            window.IsVisibleChanged -= OnWindowIsVisibleChanged;

            window.Hide();
            window.DataContext = null;
            window.Close();
            windowRegistryEntry.Window = null;
            windowRegistryEntry.Model = null;
        }
    
        #endregion

        /// <summary>
        /// Hides every shown window, as when the host window they stood on loses the focus.
        /// </summary>
        public void Reset()
        {
            foreach (var entry in _viewRegistryEntries.Values.Where(x => x.Window != null).ToArray())
            {
                Hide(entry.ModelType);
            }
        }

        /// <summary>
        /// Drops the unloadable windows when another host window becomes active, so that each is
        /// created again, for that window, on its next show.
        /// </summary>
        public void ResetUI()
        {
            UnloadAllWindows();
        }

        #region IWindowController Members

        /// <summary>
        /// Shows the model's window in the normal mode.
        /// </summary>
        public void Show(object model)
        {
            Show(model, WindowShowMode.Normal);
        }

        public virtual void Show(object model, WindowShowMode mode)
        {
            var window = WindowByModel(model);

            if (window != null)
            {
                window.ShowWithMode(mode);
            }
        }

        public virtual void Hide(Type modelType)
        {
            var window = EntryByModelType(modelType).Window;

            if (window != null)
            {
                HideWindow(window);
            }
        }

        /// <summary>
        /// Hiding raises IsVisibleChanged, which runs the cleanup in OnWindowIsVisibleChanged. WPF
        /// in its own method, so that hiding a view without a window needs none.
        /// </summary>
        static void HideWindow(object window)
        {
            ((Window)window).Visibility = Visibility.Hidden;
        }

        public virtual void HideByModel(object model)
        {
            if (model != null)
            {
                HideWindowOf(model);
            }
        }

        /// <summary>The WPF part of HideByModel, in its own method so that a call without a model needs no WPF.</summary>
        void HideWindowOf(object model)
        {
            var entry = EntryByModelType(model.GetType());
            var window = entry.Window;

            // Uses reference equality. A different model of the same type, shown in the shared
            // window, is left visible.
            if (entry.Model == model && window != null)
            {
                ((Window)window).Visibility = Visibility.Hidden;
            }
        }

        public bool IsShown(Type modelType)
        {
            var window = EntryByModelType(modelType).Window;
            return window != null && WindowIsVisible(window);
        }

        static bool WindowIsVisible(object window)
        {
            return ((Window)window).IsVisible;
        }

        public bool IsActive(Type modelType)
        {
            var window = EntryByModelType(modelType).Window;
            return window != null && WindowIsActive(window);
        }

        static bool WindowIsActive(object window)
        {
            return ((Window)window).IsActive;
        }
        
        private WindowBase WindowByModel(object model)
        {
            var entry = EntryByModelType(model.GetType());
            var windowCreated = false;

            if (entry.Window == null)
            {
                entry.Window = WindowFactory.CreateWindow(entry);
                
                windowCreated = true;
            }

            var window = (WindowBase)entry.Window;
            entry.Model = model;

            if (window.DataContext != entry.Model)
            {
                window.DataContext = entry.Model;
            }

            // The hide handler removes both subscriptions, so they are added again once for each
            // show cycle. A window that is already visible is not subscribed twice.
            if (windowCreated || !window.IsVisible)
            {
                window.Loaded += WindowOnLoaded;
                window.IsVisibleChanged += OnWindowIsVisibleChanged;
            }

            // Runs on every call, before Show calls ShowWithMode.
            if (Utils.IsNotNull(entry.OnAfterShow))
            {
                entry.OnAfterShow(window);
            }
            
            return window;
        }

        private void WindowOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            EntryByCachedWindow(sender as Window).Align();
        }

        /// <summary>
        /// On hide, the handlers are always removed and the model link is always cleared.
        /// DataContext and Window are cleared only when the entry's keep flags are off; a window
        /// that is not kept is closed.
        /// </summary>
        public void OnWindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is Window window && !window.IsVisible)
            {
                var entry = EntryByCachedWindow(window);

                window.IsVisibleChanged -= OnWindowIsVisibleChanged;
                window.Loaded -= WindowOnLoaded;

                if (!entry.KeepModelViewLinkAfterHide)
                {
                    window.DataContext = null;

                }

                if (!entry.KeepViewAfterHide)
                {
                    entry.Window = null;
                    // Closed once the hide is done, as the hide may come from the window's own closing.
                    window.Dispatcher.BeginInvoke(new Action(window.Close));
                }

                entry.Model = null;
                
            }
        }

        #endregion

        public IWindowFactory WindowFactory { get; private set; }

        /// <summary>
        /// Windows whose entry has AllowUnload false are kept.
        /// </summary>
        private void WindowFactoryOnWindowRefreshNeeded(object sender, EventArgs e)
        {
            UnloadAllWindows();
        }
    }
}
