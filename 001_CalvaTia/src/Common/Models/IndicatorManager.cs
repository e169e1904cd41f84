/*
 * Keeps an indicator window and an optional navigator window in step with the selected tree node,
 * the document's visibility and the application's focus. Changes in focus, visibility and
 * selection, root messages, and events from the current navigator all lead to the parameterless
 * DocumentRootOnMessageReceived. That method builds fresh window models when MustShowIndicator
 * holds, or leaves them null when it does not, and swaps them in only when they differ from the
 * current ones. A swap hides the old view at once and queues the show on the UI thread. The anchor
 * of the last navigator shown is remembered and handed to the next navigator's factory.
 */
using System;
using System.ComponentModel;
using CalvaTia.Common.Navigators;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.UI.Notifier;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Threading;
using MelmeTor.UI.ViewManager;
using Container = MelmeTor.Model.Container;
using Os = MelmeTor.Os;

namespace CalvaTia.Common.Models
{
    public class IndicatorManager : ModelBase
    {
        /// <summary>
        /// Time of the last activation caused by regaining focus; OnHasFocusChanged2 uses it to
        /// activate at most once per 500 ms.
        /// </summary>
        public DateTime _lastTime = DateTime.UtcNow;

        /// <summary>
        /// Sets none of the properties, so Selection, HasFocus and the others stay null.
        /// </summary>
        public IndicatorManager()
            : base(Container.CreateTestContainer()) { }

        /// <summary>
        /// Subscribes to focus and visibility changes. Selection and the root events are wired only
        /// when root is not null.
        /// </summary>
        public IndicatorManager(Container container,IConverter<PointF,PointF> pptToScreenConverter, RootNode root, DocObj<bool> hasFocus, DocObj<bool> isDocumentVisible, DocObjChooser<NavigatorVisibility> navigatorVisibility)
            : base(container)
        {
            Root = root;
            PptToScreenConverter = pptToScreenConverter;
            HasFocus = hasFocus;
            HasFocus.PropertyChanged += OnHasFocusChanged;
            IsDocumentVisible = isDocumentVisible;
            IsDocumentVisible.PropertyChanged += OnDocumentIsVisibleChanged;
            if (root.IsNotNull())
            {
                Selection = root.SelectedNode;
                Selection.PropertyChanged += OnSelectionChanged;
                // Binds to the two-argument overload, which filters for after-task command
                // messages.
                root.MessageReceived += DocumentRootOnMessageReceived;
                root.TransactionCounter.PropertyChanged += OnRootTransactionCounterPropertyChanged;
            }
            NavigatorVisibility = navigatorVisibility;
            // Owned by this manager and passed to every navigator through its factory context, so
            // navigation state outlives any single navigator.
            NavigatorIsNavigating = new DocObj<bool>(container);
            // Escape is bound to showing or hiding the current navigator.
            CommandToggleVisibility = Container.Factory.CreateCallback(Container, ToggleVisibility, new LocalizedText("Toogle indicator"));
            CommandToggleVisibility.Hotkeys = new[] {new Os.Hotkey(Os.Modifiers.None, Os.Keys.Escape)};
        }

        /// <summary>
        /// Both locals start null. If MustShowIndicator is false, or an exception occurs before
        /// they are assigned, the current windows are replaced by null and therefore hidden.
        /// </summary>
        private void DocumentRootOnMessageReceived()
        {
            IndicatorWindowModel newIndicatorWindowModel = null;
            NavigatorWindowModel newNavigatorWindowModel = null;
            try
            {
                if (MustShowIndicator())
                {
                    var factory = new IndicatorWindowModelFactory();
                    newIndicatorWindowModel = factory.Create(Selection.Value, PptToScreenConverter);
                    // A navigator is built only when the selected node exposes a NavigatorFactory;
                    // otherwise only the indicator is shown.
                    if ((Selection.Value as OutputNode).NavigatorFactory.IsNotNull())
                    {
                        // The context carries the old navigator's focus state and the last anchor
                        // and position, so the new navigator can start where the previous one was.
                        newNavigatorWindowModel = (Selection.Value as OutputNode).NavigatorFactory.Create(new NavigatorFactoryContext
                        {
                            Container = Container,
                            NavigatorVisibility = NavigatorVisibility,
                            SelectedNode = Selection.Value,
                            IsNavigating = NavigatorIsNavigating,
                            IsFocused = NavigatorWindowModel.IfNotNull(x=>x.IsFocused.Value, false),
                            LastAnchorPosition = LastCalloutAnchorPosition,
                            LastAnchor = LastCalloutAnchor,
                            Indicator = newIndicatorWindowModel
                        });
                    }
                }
            }
            catch (TextRangeAccessError)
            {
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            catch (Exception e)
            {
                // Only unexpected exceptions are logged; text-range and COM errors are swallowed,
                // keeping whatever local was already assigned.
                Logger.LogException(e);
            }

            // Compared with AreEqual so an unchanged indicator is not hidden and shown again.
            if (!newIndicatorWindowModel.AreEqual(IndicatorWindowModel))
            {
                SetIndicator(newIndicatorWindowModel);
            }
            if (!newNavigatorWindowModel.AreEqual(NavigatorWindowModel))
            {
                SetNavigator(newNavigatorWindowModel);
            }
        }

        /// <summary>
        /// Clears the old model's items and hides its view right away; the show is queued.
        /// ShowIndicator reads the property when it runs, so if two sets happen before then, the
        /// later model is shown.
        /// </summary>
        private void SetIndicator(IndicatorWindowModel indicatorWindowModel)
        {
            if (IndicatorWindowModel.IsNotNull())
            {
                IndicatorWindowModel.Items.Clear();
            }
            Container.ComponentByType<ViewRegistry>().Hide(typeof (IndicatorWindowModel));
            IndicatorWindowModel = indicatorWindowModel;
            Container.ComponentByType<WorkerThreadPool>().UiThread.BeginInvoke(ShowIndicator,typeof (IndicatorManager).Name+" ShowIndicator");
        }

        /// <summary>
        /// Hides first, then moves the event handlers to the new model through SetNavigator2, then
        /// queues the show.
        /// </summary>
        private void SetNavigator(NavigatorWindowModel navigatorWindowModel)
        {
            Container.ComponentByType<ViewRegistry>().Hide(typeof (NavigatorWindowModel));
            SetNavigator2(navigatorWindowModel);
            Container.ComponentByType<WorkerThreadPool>().UiThread.BeginInvoke(ShowNavigator, typeof(IndicatorManager).Name + " ShowNavigator");
        }
        /// <summary>
        /// Besides application focus, an active navigation or a focused navigator also keeps the
        /// windows up, so moving focus into the navigator does not close them.
        /// </summary>
        public bool MustShowIndicator()
        {
            //if there is no selection, we should not show the indicator
            //if the document is not visible, we should not show the indicator
            return Selection.Value.IsNotNull()
                   && IsDocumentVisible.Value
                   && (HasFocus.Value || NavigatorIsNavigating.Value || NavigatorWindowModel.IfNotNull(x => x.IsFocused.Value, false))
                ;
        }

        /// <summary>
        /// Recorded by ShowNavigator and handed to the next navigator through its factory context.
        /// </summary>
        public CalloutAnchor LastCalloutAnchor { get; private set; }

        private void SetLastCalloutAnchor(CalloutAnchor anchor)
        {
            LastCalloutAnchor = anchor;
        }

        /// <summary>
        /// Set by ShowNavigator along with LastCalloutAnchor.
        /// </summary>
        public PointF LastCalloutAnchorPosition { get; private set; }

        private void SetLastCalloutAnchorPosition(PointF anchor)
        {
            LastCalloutAnchorPosition = anchor;
        }


        #region Properties
        /// <summary>
        /// Converts PowerPoint points to screen points.
        /// </summary>
        public IConverter<PointF, PointF> PptToScreenConverter { get; set; }

        /// <summary>
        /// Created in the constructor; its Escape hotkey runs ToggleVisibility.
        /// </summary>
        public CommandBase CommandToggleVisibility { get; set; }
        /// <summary>
        /// The tree root
        /// </summary>
        public RootNode Root { get; set; }


        /// <summary>
        /// Indicates whether the application has the focus.
        /// </summary>
        public DocObj<bool> HasFocus { get; set; }
        /// <summary>
        /// Indicates whether the document is visible.
        /// </summary>
        public DocObj<bool> IsDocumentVisible { get; set; }

        /// <summary>
        /// Indicates whether the navigator is visible.
        /// </summary>
        public DocObjChooser<NavigatorVisibility> NavigatorVisibility { get; set; }

        /// <summary>
        /// True when the navigator is navigating.
        /// </summary>
        public DocObj<bool> NavigatorIsNavigating { get; set; }


        /// <summary>
        /// The selected node, used for processing the Indicator
        /// </summary>
        public DocObj<TreeNode> Selection { get; set; }

        public IndicatorWindowModel IndicatorWindowModel { get; set; }

        private NavigatorWindowModel _navigatorWindowModel;
        /// <summary>
        /// Read-only; it may change only through SetNavigator2, which keeps its event subscriptions
        /// paired.
        /// </summary>
        private NavigatorWindowModel NavigatorWindowModel
        {
            get { return _navigatorWindowModel; }
        }

        /// <summary>
        /// Unsubscribes from the outgoing model before subscribing to the new one, so only the
        /// current navigator triggers refreshes.
        /// </summary>
        private void SetNavigator2(NavigatorWindowModel value)
        {
            if (_navigatorWindowModel.IsNotNull())
            {
                _navigatorWindowModel.Navigator.IsVisible.PropertyChanged -= OnIsNavigationAreaVisibleChanged;
                _navigatorWindowModel.IsFocused.PropertyChanged -= IsFocusedOnPropertyChanged;
                _navigatorWindowModel.Navigator.CommandClose.AfterCommandExecuted -= CommandOnAfterCommandExecuted;
            }

            _navigatorWindowModel = value;
            if (_navigatorWindowModel.IsNotNull())
            {
                _navigatorWindowModel.Navigator.IsVisible.PropertyChanged += OnIsNavigationAreaVisibleChanged;
                _navigatorWindowModel.IsFocused.PropertyChanged += IsFocusedOnPropertyChanged;
                _navigatorWindowModel.Navigator.CommandClose.AfterCommandExecuted += CommandOnAfterCommandExecuted;
            }
        }

        #endregion

        /// <summary>
        /// Reacts only when the navigator becomes hidden; showing it does not rebuild anything.
        /// </summary>
        private void OnIsNavigationAreaVisibleChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!(sender as DocObj<bool>).Value)
            {
                DocumentRootOnMessageReceived();
            }
        }

        /// <summary>
        /// Losing navigator focus can make MustShowIndicator false, so the windows are
        /// re-evaluated.
        /// </summary>
        private void IsFocusedOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!(sender as DocObj<bool>).Value)
            {
                DocumentRootOnMessageReceived();
            }
        }

        /// <summary>
        /// After the navigator's close command, the windows are rebuilt or removed.
        /// </summary>
        private void CommandOnAfterCommandExecuted(object sender, EventArgs args)
        {
            DocumentRootOnMessageReceived();
        }

        /// <summary>
        /// Two deferred steps: the dispatched activation check, then a refresh queued on the UI
        /// thread.
        /// </summary>
        private void OnHasFocusChanged(object o, PropertyChangedEventArgs args)
        {
            Execute.Call(OnHasFocusChanged2, Execute.Mode.Dispatched);
            Container.ComponentByType<WorkerThreadPool>().UiThread.BeginInvoke(DocumentRootOnMessageReceived, typeof (IndicatorManager).Name + " OnHasFocusChanged");
        }

        private void OnHasFocusChanged2()
        {
            // Runs only on gaining focus while the indicator would be shown.
            if (HasFocus.Value && MustShowIndicator())
            {
                // Example: focus regained 300 ms after the last activation is skipped; at 600 ms
                // the node is activated and _lastTime is reset.
                if (DateTime.UtcNow.Subtract(_lastTime).TotalMilliseconds>500)
                {
                    _lastTime = DateTime.UtcNow;
                    Selection.Value.Activate();
                } 
            }
        }

        /// <summary>
        /// When the document becomes visible with a selection, the node is activated before the
        /// windows are refreshed.
        /// </summary>
        private void OnDocumentIsVisibleChanged(object o, PropertyChangedEventArgs args)
        {
            if (IsDocumentVisible.Value &&  Selection.Value.IsNotNull())
            {
                Selection.Value.Activate();
            }

            DocumentRootOnMessageReceived();
        }


        private void OnSelectionChanged(object sender, PropertyChangedEventArgs args)
        {
            DocumentRootOnMessageReceived();
        }

        /// <summary>
        /// Handles root messages; every message type other than TreeNodeAfterTaskCommandMessage is
        /// ignored.
        /// </summary>
        private void DocumentRootOnMessageReceived(object o, TreeNodeMessage a)
        {
            if (a is TreeNodeAfterTaskCommandMessage)
            {
                DocumentRootOnMessageReceived();
            }
        }


        /// <summary>
        /// When the counter returns to 0, Next and Previous are told to re-check whether they can
        /// execute.
        /// </summary>
        private void OnRootTransactionCounterPropertyChanged(object a, PropertyChangedEventArgs b)
        {
            if (Root.TransactionCounter.Value == 0 && NavigatorWindowModel.IsNotNull())
            {
                NavigatorWindowModel.Navigator.CommandNext.NotifyCanExecuteChanged(null);
                NavigatorWindowModel.Navigator.CommandPrevious.NotifyCanExecuteChanged(null);
            }
        }

        /// <summary>
        /// Flips the navigator's visibility. Hiding it raises OnIsNavigationAreaVisibleChanged,
        /// which refreshes the windows.
        /// </summary>
        private void ToggleVisibility()
        {
            if (NavigatorWindowModel.IsNotNull() && NavigatorWindowModel.Navigator.IsNotNull())
            {
                NavigatorWindowModel.Navigator.IsVisible.Value = !NavigatorWindowModel.Navigator.IsVisible.Value;
            }

        }

        /// <summary>
        /// Runs on the UI thread after SetIndicator and shows whatever model is current at that
        /// moment.
        /// </summary>
        private void ShowIndicator()
        {
            if (IndicatorWindowModel.IsNotNull())
            {
                Container.ComponentByType<ViewRegistry>().Show(IndicatorWindowModel, WindowShowMode.Dialog);
            }
        }

        /// <summary>
        /// Remembers the shown navigator's anchor for the next factory call. Without a navigator,
        /// it resets to no position and a centred anchor.
        /// </summary>
        private void ShowNavigator()
        {
            if (NavigatorWindowModel.IsNotNull())
            {
                SetLastCalloutAnchorPosition(NavigatorWindowModel.AnchorPosition);
                SetLastCalloutAnchor(NavigatorWindowModel.Anchor);
                Container.ComponentByType<ViewRegistry>().Show(NavigatorWindowModel, WindowShowMode.Dialog);
            }
            else
            {
                SetLastCalloutAnchorPosition(null);
                SetLastCalloutAnchor(CalloutAnchor.Center);
            }
        }
    }
}
