using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Application.Messages;

namespace CalvaTia.WindowManagement.Models
{
    /// <summary>
    /// The pane's host side: the task pane that the host's factory makes for one document window,
    /// holding a SlideProofTaskPane. Without a factory the pane keeps its state in the model only.
    /// </summary>
    public partial class WindowPane
    {
        public const string TASK_PANE_PROG_ID = "CalvaTia.SlideProofTaskPane";

        void InitViewCore(DocumentWindow window)
        {
            var factory = Container.ComponentByType<PptApi.PptApi>().CtpFactory;
            if (factory.IsNull())
            {
                Logger.Debug("{0} pane: no task pane factory, the pane has no host view.", PaneSize);
                return;
            }
            CustomTaskPane = factory.CreateCTP(TASK_PANE_PROG_ID, PaneTitle, window);
            // Kept as the object the host made (SlideProofTaskPane), so this runs without WPF.
            slideProofPane = CustomTaskPane.ContentControl;
            CustomTaskPane.DockPosition = DefaultDockPosition();
            // The width is scaled by the screen metrics of WPF; where those are missing the host's
            // width stays.
            Execute.Call(() => CustomTaskPane.Width = DefaultPaneWidth(), Execute.Mode.LogExceptions);
            CustomTaskPane.VisibleStateChange += OnPaneDockStateChange;
            CustomTaskPane.DockPositionStateChange += OnPaneDockStateChange;
            // A view shown before the task pane existed shows in it now.
            if (IsPaneVisible.Value)
                IsPaneVisible_PropertyChanged(this, null);
        }

        /// <summary>
        /// Unhooks and deletes the task pane; the model keeps its state.
        /// </summary>
        public void ExitView()
        {
            var pane = CustomTaskPane;
            if (pane.IsNull())
                return;
            pane.VisibleStateChange -= OnPaneDockStateChange;
            pane.DockPositionStateChange -= OnPaneDockStateChange;
            CustomTaskPane = null;
            if (slideProofPane.IsNotNull())
                Execute.Call(() => SlideProofPane.Exit(), Execute.Mode.LogExceptions);
            Execute.Call(() => pane.Delete(), Execute.Mode.LogExceptions);
            slideProofPane = null;
            wpfPane = null;
        }

        /// <summary>
        /// The current message shows in this pane while a view is active and the message belongs to
        /// it (the view itself or its type); a message for no view shows in the big pane.
        /// </summary>
        bool IsMessageDisplayShown(MessageDisplay display)
        {
            var message = display.Current.Value;
            var view = ActiveView.Value;
            if (message.IsNull() || view.IsNull())
                return false;
            if (message.View.IsNull())
                return PaneSize == PaneSize.Big;
            return ReferenceEquals(message.View, view) || Equals(message.View, view.GetType());
        }
    }
}
