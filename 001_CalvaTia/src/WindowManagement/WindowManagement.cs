using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Events;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.WindowManagement
{
    /// <summary>
    /// Keeps one WindowContext (with its task panes and its own components) for each document
    /// window the host shows. A window gets its context when it is first activated, or after every
    /// component is initialised (AfterInit) when it is already open; the context goes when its
    /// presentation closes. The views asked for go to the active context.
    /// </summary>
    public class WindowManagement : Component
    {
        readonly List<WindowContext> windowContexts = new List<WindowContext>();

        public WindowManagement(Container container)
            : base(container)
        {
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        /// <summary>
        /// Shown in each window context as it is added; it may clear itself (DefaultViewOneTime).
        /// </summary>
        public IDefaultView DefaultView { get; set; }

        public WindowContext ActiveWindowContext { get; private set; }

        public IEnumerable<WindowContext> WindowContexts
        {
            get { return windowContexts.ToArray(); }
        }

        /// <summary>
        /// Raised after a new window context is initialised and has become the active one.
        /// </summary>
        public event EventHandler WindowContextAdded;

        public override void Init()
        {
            base.Init();
            PptApi.WindowActivate += OnWindowActivate;
            PptApi.PresentationClose += OnPresentationClose;
        }

        /// <summary>
        /// The window contexts ask every component for its document components, so the windows
        /// already open are added only once all components are initialised.
        /// </summary>
        public override void AfterInit(Session e)
        {
            base.AfterInit(e);
            AddOpenWindows();
        }

        public override void Exit()
        {
            PptApi.PresentationClose -= OnPresentationClose;
            PptApi.WindowActivate -= OnWindowActivate;
            foreach (var wc in WindowContexts)
                RemoveWindowContext(wc);
            base.Exit();
        }

        /// <summary>
        /// Windows open before the add-in started get their contexts now; the host's active window
        /// becomes the active context.
        /// </summary>
        void AddOpenWindows()
        {
            var application = PptApi.Application;
            if (Utils.IsNull(application) || application.Windows.Count == 0)
                return;
            foreach (DocumentWindow window in application.Windows)
            {
                if (Utils.IsNull(WindowContextByWindow(window)))
                    AddWindowContext(window);
            }
            Activate(application.ActiveWindow);
        }

        public void OnWindowActivate(object sender, EventWindowActivate e)
        {
            Activate(e.DocumentWindow);
        }

        public void OnPresentationClose(object sender, EventPresentationClose e)
        {
            foreach (var wc in WindowContexts.Where(a => a.Window.Presentation == e.Presentation || a.Presentation == e.Presentation))
                RemoveWindowContext(wc);
        }

        /// <summary>
        /// Makes the window's context the active one, adding it first when the window is new.
        /// </summary>
        public WindowContext Activate(DocumentWindow window)
        {
            if (Utils.IsNull(window))
                return ActiveWindowContext;
            var wc = WindowContextByWindow(window);
            if (Utils.IsNull(wc))
                return AddWindowContext(window);
            ActiveWindowContext = wc;
            return wc;
        }

        WindowContext AddWindowContext(DocumentWindow window)
        {
            var wc = Container.Factory.Create<WindowContext>(Container, window);
            windowContexts.Add(wc);
            // Active before Init, so documents created during Init find their own context.
            ActiveWindowContext = wc;
            wc.Init();
            if (Utils.IsNotNull(DefaultView))
                DefaultView.AddWindowContext(this, wc);
            var handler = WindowContextAdded;
            if (handler != null)
                handler(this, EventArgs.Empty);
            return wc;
        }

        /// <summary>
        /// The host hands over its task-pane factory after OnConnection: the windows already open
        /// get their task panes now.
        /// </summary>
        public void InitViews()
        {
            foreach (var wc in WindowContexts)
                foreach (var pane in wc.Panes.Where(p => Utils.IsNull(p.CustomTaskPane)))
                    pane.InitView(wc.Window);
        }

        void RemoveWindowContext(WindowContext wc)
        {
            windowContexts.Remove(wc);
            if (ReferenceEquals(ActiveWindowContext, wc))
                ActiveWindowContext = windowContexts.LastOrDefault();
            Execute.Call(() => wc.Exit(), Execute.Mode.NeverFailLogExceptions);
        }

        public WindowContext WindowContextByWindow(DocumentWindow window)
        {
            return windowContexts.FirstOrDefault(a => a.Window == window);
        }

        public WindowContext WindowContextByPresentation(Presentation presentation)
        {
            return windowContexts.FirstOrDefault(a => a.Presentation == presentation || a.Window.Presentation == presentation);
        }

        /// <summary>
        /// ShowView and ToggleView act on the active window; without one they do nothing.
        /// </summary>
        public void ShowView(PaneSize size, object view)
        {
            if (Utils.IsNotNull(ActiveWindowContext))
                ActiveWindowContext.ShowView(size, view);
        }

        public void ToggleView(PaneSize size, object view)
        {
            if (Utils.IsNotNull(ActiveWindowContext))
                ActiveWindowContext.ToggleView(size, view);
        }

        /// <summary>
        /// Hides the view in every window that shows it; true when one did. A hidden view is no
        /// longer the default view of new windows.
        /// </summary>
        public bool HideView(PaneSize size, object view)
        {
            if (Utils.IsNotNull(DefaultView) && ReferenceEquals(DefaultView.View, view))
                DefaultView = null;
            bool hidden = false;
            foreach (var wc in WindowContexts)
                hidden |= wc.HideView(size, view);
            return hidden;
        }

        /// <summary>
        /// Shows the component in the active window, then runs the command.
        /// </summary>
        public void ShowViewAndExecute(PaneSize size, Component component, CommandBase command)
        {
            ShowView(size, component);
            command.Execute(null);
        }
    }
}
