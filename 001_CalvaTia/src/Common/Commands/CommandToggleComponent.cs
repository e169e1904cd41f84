/*
 * On/off command that shows or hides component T in the pane that component asks for. Its checked
 * state is read back from whether that pane currently shows a view of type T. It relies on the
 * injected window management and adds an active-window-context condition for execution. Whenever a
 * new window context is added, it aligns the checked state with the component's
 * IsOpenWithNewPresentation setting.
 */
using System;
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;

namespace CalvaTia.Common.Commands
{
    public class CommandToggleComponent<T> : CommandCustomOnOff where T : Component
    {
        private WindowManagement.WindowManagement windowManagement;


        public CommandToggleComponent(Container container, IconId iconId)
            : this(container, new LocalizedText("Cmd" + typeof(T).Name.StripEnd("Document")), iconId) { }

        public CommandToggleComponent(Container container, LocalizedText text, IconId iconId)
            : base(container, text, iconId)
        {
            // This must run before the next line, which reads the injected WindowManagement
            // property to subscribe to WindowContextAdded.
            Container.ResolveDependencies(this);
            WindowManagement.WindowContextAdded += OnWindowContextAdded;
            ExecuteConditions = new[] { new ActiveWindowContextCondition(Container) };
        }

        public CommandToggleComponent(Container container, IconId iconId, Hotkey hotkey)
            : this(container, iconId)
        {
            Hotkeys = new[] { hotkey };
        }

        protected override void SetIsChecked(bool value)
        {
            if (Utils.IsNotNull(WindowManagement.ActiveWindowContext))
            {
                // ToggleView flips the current visibility rather than applying value. The checked
                // state therefore comes from GetIsChecked, which reads the pane.
                WindowManagement.ToggleView(ComponentPaneSize, Container.ComponentByType<T>());
            }
            else
            {
                Logger.Debug("Cannot execute command {0} because there is no active window context.", Title.Id);
            }
        }

        protected override bool GetIsChecked()
        {
            var windowContext = WindowManagement.ActiveWindowContext;
            var component = Container.ComponentByType<T>();
            return Utils.IsNotNull(windowContext) && windowContext.PaneBySize(ComponentPaneSize).IsViewVisible(typeof(T));
        }

        private PaneSize ComponentPaneSize
        {
            get
            {
                // Only ComponentDocument components carry a pane size; any other component, which
                // the as cast turns into null, falls back to the big pane.
                var componentDocument = Container.ComponentByType<T>() as ComponentDocument;

                if (!Utils.IsNotNull(componentDocument))
                {
                    return PaneSize.Big;
                }
                return componentDocument.PaneSize;
            }
        }

        public void OnWindowContextAdded(object sender, EventArgs e)
        {
            var componentDocument = Container.ComponentByType<T>() as ComponentDocument;
            var newChecked = Utils.IsNotNull(componentDocument) && componentDocument.IsOpenWithNewPresentation.Value;
            // Comparing first stops a context whose state already matches from triggering a
            // program-initiated change. Components that are not documents always want the
            // unchecked state.
            if (IsChecked != newChecked)
            {
                SetIsCheckedProgramInitiated(newChecked);
            }
        }

        [Inject]
        public WindowManagement.WindowManagement WindowManagement
        {
            get { return windowManagement; }
            set { windowManagement = value; }
        }
    }
}
