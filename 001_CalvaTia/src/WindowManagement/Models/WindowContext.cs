/*
 * Models one PowerPoint document window as a child container holding three panes (Small, Medium,
 * Big) and the per-window components. Init runs the base first, then reads the window's
 * presentation, builds the undo history and document components, and initializes each pane and its
 * view. Exit tears down panes and components before the base exit and drops the presentation.
 * Show, toggle and hide requests are routed to the pane of the requested size.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Model;
using CalvaTia.Common.Undo;
using CalvaTia.PptApi;
using System.ComponentModel;
using MelmeTor.Application.Messages;
using CalvaTia.UiHub;
using CalvaTia.Common.Exceptions;
using MelmeTor.Logging;
using MelmeTor.Application.Deployment;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.WindowManagement.Models
{
    public partial class WindowContext : Container
    {
        DocumentWindow window;
        Presentation presentation;
        IEnumerable<WindowPane> panes;

        public WindowContext(Container container, DocumentWindow window)
            : base(container)
        {
            ThrowUtils.ThrowIfArgNull(window, "window");
            ThrowUtils.ThrowIfArgNull(container, "container");

            Window = window;
            // Panes are created in the constructor, so PaneBySize works before Init runs.
            Panes = CreatePanes();
        }

        IEnumerable<WindowPane> CreatePanes()
        {
            // Small and Medium share the small pane title.
            return new WindowPane[]{
                new WindowPane(Container, PaneSize.Small, EvvotixStrings.WM_SMALL_PANE_TITLE),
                new WindowPane(Container, PaneSize.Medium, EvvotixStrings.WM_SMALL_PANE_TITLE),
                new WindowPane(Container, PaneSize.Big, EvvotixStrings.WM_BIG_PANE_TITLE)
            };
        }

        public WindowPane PaneBySize(PaneSize size)
        {
            // Matches on PaneSize; a size with no pane throws InvalidOperationException with the
            // size in the message.
            var o = Panes.FirstOrDefault(a => a.PaneSize == size);
            ThrowUtils.ThrowIfNull<InvalidOperationException>(o, EvvotixStrings.MESSAGE_WM_PANE_NOT_FOUND, size);
            return o;
        }

        public override void Init()
        {
            base.Init();
            
            Execute.Call(EvvotixStrings.MESSAGE_WC_INIT, () => InitCore());
        }

        void InitCore()
        {
            Presentation = Window.Presentation;
            // Components are created and initialized before the panes run Init and InitView.
            InitActiveViewHistory();

            foreach (var pane in Panes)
            {
                pane.Init();
                pane.InitView(Window);
            }
        }

        public override void Exit()
        {
            // Teardown runs before base.Exit, the reverse of Init, where base.Init runs first.
            Execute.Call(EvvotixStrings.MESSAGE_WC_EXIT, () => ExitCore());
            base.Exit();
        }

        void ExitCore()
        {
            // Each pane leaves its model state before its view is torn down; components exit only
            // after all panes have.
            foreach (var pane in Panes)
            {
                pane.Exit();
                pane.ExitView();
            }
            Components.Exit();
            // Presentation is dropped last, after every pane and component has exited.
            Presentation = null;
        }

        public void ShowView(PaneSize size, object view)
        {
            PaneBySize(size).ShowView(view);
        }

        public void ToggleView(PaneSize size, object view)
        {
            PaneBySize(size).ToggleView(view);
        }

        public bool HideView(PaneSize size, object view)
        {
            return PaneBySize(size).HideView(view);
        }

        public DocumentWindow Window
        {
            get { return window; }
            set { window = value; }
        }

        public virtual Presentation Presentation
        {
            get { return presentation; }
            set { presentation = value; }
        }

        public IEnumerable<WindowPane> Panes
        {
            get { return panes; }
            set { panes = value; }
        }

        public const string DEFAULT_TITLE = "Evvotix SlideProof";
        public const string DEFAULT_NO_TITLE = " ";

        void InitActiveViewHistory()
        {
            Execute.Call(EvvotixStrings.MESSAGE_WC_INITVIEWHISTORY, () => InitActiveViewHistoryCore());
        }

        void InitActiveViewHistoryCore()
        {
            var avh = new UndoHistory(this);
            // Before an undo or redo, the PowerPoint-side undo is attempted; failures are logged
            // and do not propagate out of the handler.
            avh.BeforeUndoRedo += (a, b) => {
                try
                {
                    ComponentByType<PptApi.PptApi>().Undo();
                }
                catch (Exception e)
                {
                    Logger.LogException(e);
                }
            };
            // Every new transaction starts a matching PowerPoint undo entry with an empty name;
            // PptApi is looked up when the event fires, not at setup.
            avh.AfterStartTransaction += (a, b) => ComponentByType<PptApi.PptApi>().StartUndo(string.Empty);

            // The undo history is added before the components contributed by the parent container,
            // so it is already present when dependencies are resolved.
            Components.AddNode(avh);

            // Manually add any loose components for this window context.
            Components.AddNodeRange(
                Container
                .Components
                .Items
                .SelectMany(a => a.CreateDocumentComponent(this))
            );
            
            // Resolve dependencies
            Components.BeforeInit(ComponentByType<Session>());
            // Runs between BeforeInit and Init, so dependencies are resolved against this context
            // before any component initializes.
            Components.ResolveDependencies(this);
            Components.Init();
            Components.AfterInit(ComponentByType<Session>());
        }
    }
}
