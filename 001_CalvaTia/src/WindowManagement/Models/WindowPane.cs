/*
 * Represents one task pane of a given size inside a PowerPoint window. It holds the active view,
 * whether the pane is visible, focused or set to auto-hide, and a history of active views.
 * IsPaneVisible is synced both ways with the Office CustomTaskPane: model changes set the task
 * pane's Visible property, and dock state changes copy Visible back unless auto-hide is on. Init
 * subscribes to visibility changes and builds a message-display flag, while Exit removes the
 * subscription and forces the pane hidden. ShowView, ToggleView and HideView change ActiveView and
 * visibility.
 */
using System;
using System.ComponentModel;
using System.Windows;
using CalvaTia.UiHub;
using CalvaTia.WindowManagement.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.UI;
using System.Runtime.CompilerServices;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.WindowManagement.Models
{
    public partial class WindowPane : Base
    {
        /// <summary>
        /// Office task pane hosting this pane; while it is null, visibility changes stay in the
        /// model only.
        /// </summary>
        CustomTaskPane customTaskPane;
        // Held as objects (the properties keep their types), so that the model loads without WPF.
        object slideProofPane;
        object wpfPane;

        UiHub.UiHub uiHub;

        PaneSize paneSize;
        DocObj<object> activeView;
        ViewHistory activeViewHistory;
        DocObj<bool> isPaneFocused;
        DocObj<bool> isPaneAutoHide;
        DocObj<bool> isPaneVisible;
        /// <summary>
        /// Derived flag that is null until Init builds it.
        /// </summary>
        DocObjCalculated<bool> isMessageDisplayVisible;

        string paneTitle;

        /// <summary>
        /// Leaves every DocObj, the history and UiHub null, so properties must be set before Init
        /// or any view call.
        /// </summary>
        public WindowPane()
        {
        }

        public WindowPane(Container container, PaneSize size, string title)
            : base(container)
        {
            PaneTitle = title;
            this.PaneSize = size;

            ActiveView = new DocObj<object>(container);

            IsPaneFocused = new DocObj<bool>(container);
            IsPaneAutoHide = new DocObj<bool>(container);

            IsPaneVisible = new DocObj<bool>(container);
            // The history shares the ActiveView flag, so every view change made through this pane
            // is recorded.
            ActiveViewHistory = new ViewHistory(
                Container,
                ActiveView,
                IsPaneVisible
            );

            UiHub = Container.ComponentByType<UiHub.UiHub>();
        }

        public void Init()
        {
            MelmeTor.Execute.Call(PaneSize + EvvotixStrings.MESSAGE_WP_INIT, () => InitCore());
        }
        
        void InitCore()
        {
            IsPaneVisible.PropertyChanged += IsPaneVisible_PropertyChanged;

            var display = Container.ComponentByType<UiHub.UiHub>().Display;
            
            // Recalculated from IsMessageDisplayShown whenever the display's current message or
            // ActiveView changes.
            IsMessageDisplayVisible = new DocObjCalculated<bool>(Container, () =>
                IsMessageDisplayShown(display),
                display.Current, ActiveView);
        }

        public void Exit()
        {
            MelmeTor.Execute.Call(PaneSize + EvvotixStrings.MESSAGE_WP_EXIT, () => ExitCore());
        }
        
        void ExitCore()
        {
            // Clearing the triggers stops recalculation. Exit assumes Init ran, since
            // IsMessageDisplayVisible is null otherwise.
            IsMessageDisplayVisible.Triggers = null;
            IsPaneVisible.IsNotNull(p =>
            {
                // Unsubscribe before forcing false, so hiding in the model does not reach the task
                // pane through the handler.
                p.PropertyChanged -= IsPaneVisible_PropertyChanged;
                p.Value = false;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitView(DocumentWindow window)
        {
            MelmeTor.Execute.Call(PaneSize + EvvotixStrings.MESSAGE_WP_INITVIEW, () => InitViewCore(window));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowView(object view)
        {
            // ActiveView is set before visibility. ComponentDocument checks both, so a document
            // becomes navigated on whichever change completes the pair.
            ActiveView.Value = view;
            IsPaneVisible.Value = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToggleView(object view)
        {
            // Example: toggling the view already shown in a visible pane hides the pane but keeps
            // ActiveView, while any other view, or a hidden pane, shows the view.
            if (MelmeTor.Utils.AreEqual(ActiveView.Value, view) && IsPaneVisible.Value)
            {
                IsPaneVisible.Value = false;
            }
            else
            {
                ShowView(view);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HideView(object view)
        {
            // Uses reference equality, unlike ToggleView: only the exact active instance is
            // hidden, and the return value reports whether that happened.
            bool wasActive = ActiveView.Value == view;
            if (wasActive)
            {
                HideView();
            }
            return wasActive;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HideView()
        {
            // A null ActiveView also empties the pane's ViewHistory.
            ActiveView.Value = null;
            IsPaneVisible.Value = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool IsViewVisible(Type type)
        {
            // Requires an exact runtime type match, so a subclass of the type does not count; a
            // hidden pane or a null view reports false.
            return IsPaneVisible.Value && ActiveView.Value.IsNotNull() && ActiveView.Value.GetType() == type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DefaultPaneWidth()
        {
            // Widths in unscaled units are Big 450, Medium 92 plus the vertical scroll bar width
            // (109 for a 17-wide bar), and Small 75; any other size stays 0.
            int width = 0;
            switch (PaneSize)
            {
                case PaneSize.Big:
                    width = 450;
                    break;
                case PaneSize.Medium:
                    width = 92 + (int)SystemParameters.VerticalScrollBarWidth;
                    break;
                case PaneSize.Small:
                    width = 75;
                    break;
            }

            // Scaled by the horizontal screen factor and truncated, so 450 at a factor of 1.25
            // gives 562.
            return (int)(width * ScreenUtils.ScreenScalingFast().X);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MsoCTPDockPosition DefaultDockPosition()
        {
            // Small docks left; Medium and Big dock right.
            return PaneSize == PaneSize.Small ? MsoCTPDockPosition.msoCTPDockPositionLeft : MsoCTPDockPosition.msoCTPDockPositionRight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnPaneDockStateChange(CustomTaskPane obj)
        {
            Execute.Call(() =>
            {
                // With auto-hide on, dock state changes leave IsPaneVisible alone; the whole
                // handler runs in silent execution mode.
                if (!IsPaneAutoHide.Value)
                {
                    IsPaneVisible.Value = CustomTaskPane.Visible;
                }
            }, Execute.Mode.Silent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IsPaneVisible_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (CustomTaskPane.IsNotNull())
            {
                // The WPF content is built on the first visibility change that finds a task pane
                // attached.
                InitSlideProofPane();

                var guard = new CalvaTia.Common.Exceptions.COMExceptionGuard(
                    Container,
                    CalvaTia.Common.Exceptions.PptExceptionMessages.MESSAGE_TASKPANE_DELETED,
                    new MelmeTor.Application.Localization.LocalizedText(EvvotixStrings.MESSAGE_WP_TASKPANE_DELETED)
                );
                // The guard is given the COM message for a deleted task pane and a localized text
                // for it, so that failure can be reported with the localized text.
                guard.Call(() =>
                {
                    // Assigning only on a difference skips a redundant COM write, for example when
                    // the dock state handler has just copied Visible back.
                    if(CustomTaskPane.Visible != IsPaneVisible.Value)
                        CustomTaskPane.Visible = IsPaneVisible.Value;
                });
            }
        }

        /// <summary>
        /// The WPF content is built lazily the first time visibility changes; kept out of the
        /// handler, so that the model loads without the view's WPF types.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitSlideProofPane()
        {
            // Init runs once per pane instance; SlideProofPane must already be assigned, or this
            // throws NullReferenceException.
            if (!SlideProofPane.IsInitialized)
            {
                SlideProofPane.Init(this);
                // MainPane is read only after Init has built it.
                WpfPane = SlideProofPane.MainPane;
            }
        }

        public override string ToString()
        {
            return PaneSize.ToString();
        }

        public CustomTaskPane CustomTaskPane
        {
            get { return customTaskPane; }
            set { customTaskPane = value; }
        }

        public SlideProofTaskPane SlideProofPane
        {
            get { return (SlideProofTaskPane)slideProofPane; }
            set { slideProofPane = value; }
        }

        public System.Windows.Controls.UserControl WpfPane
        {
            get { return (System.Windows.Controls.UserControl)wpfPane; }
            set { wpfPane = value; }
        }

        public UiHub.UiHub UiHub
        {
            get { return uiHub; }
            set { uiHub = value; }
        }

        public PaneSize PaneSize
        {
            get { return paneSize; }
            set { paneSize = value; }
        }

        public DocObj<object> ActiveView
        {
            get { return activeView; }
            set { activeView = value; }
        }

        public ViewHistory ActiveViewHistory
        {
            get { return activeViewHistory; }
            set { activeViewHistory = value; }
        }

        public DocObj<bool> IsPaneFocused
        {
            get { return isPaneFocused; }
            set { isPaneFocused = value; }
        }

        public DocObj<bool> IsPaneAutoHide
        {
            get { return isPaneAutoHide; }
            set { isPaneAutoHide = value; }
        }

        public DocObj<bool> IsPaneVisible
        {
            get { return isPaneVisible; }
            set { isPaneVisible = value; }
        }

        public DocObjCalculated<bool> IsMessageDisplayVisible
        {
            get { return isMessageDisplayVisible; }
            set { isMessageDisplayVisible = value; }
        }

        public string PaneTitle
        {
            get { return paneTitle; }
            set { paneTitle = value; }
        }
    }
}
