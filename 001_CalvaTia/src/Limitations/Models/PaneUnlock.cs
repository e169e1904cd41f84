/*
 * Backs the unlock dialog pane by wrapping an UnlockDialogViewModel bound to the Limitations
 * component's control and mirroring its outcome. Pressing OK clears the shown error. Each later
 * change of the unlock state either advances Limitations and shows a success pane, or copies the
 * view model's message into Error.
 */
using System;
using System.ComponentModel;

using CalvaTia.Common.Models;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;

using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Limitations.Models {
    public class PaneUnlock : ModelBase {
        #region Constructors

        /// <summary>
        /// Leaves Model and Error null, because the event wiring only happens in the container
        /// constructor.
        /// </summary>
        public PaneUnlock() {
        }

        public PaneUnlock(Container container)
            : base(container) {
            Error = new DocObj<LocalizedText>(Container);
            Model = new UnlockDialogViewModel(Container, Container.ComponentByType<Limitations>().LimitationControl);
            Model.CommandOk.BeforeCommandExecuted += OnBeforeCommandOkExecuted;
            Model.State.PropertyChanged += OnUnlockStateChanged;
        }
        #endregion

        #region Event handlers

        public void OnBeforeCommandOkExecuted(object sender, EventArgs e) {
            Error.Value = null;
        }

        /// <summary>
        /// Runs on every PropertyChanged of Model.State, not only on failures, so any value other
        /// than SUCCEEDED replaces Error with the current MessageText.
        /// </summary>
        public void OnUnlockStateChanged(object sender, PropertyChangedEventArgs e) {
            if (Model.State.Value == UnlockState.SUCCEEDED) {
                // Limitations advances first, and then the success pane opens in the big slot of
                // the active window.
                SwitchToNextState();
                ShowUnlockSucceededPane();
                return;
            }
            Error.Value = Model.MessageText.Value;
        }
        #endregion

        public void SwitchToNextState() {
            Container.ComponentByType<Limitations>().SwitchToNextState();
        }

        public void ShowUnlockSucceededPane() {
            Container.ComponentByType<CalvaTia.WindowManagement.WindowManagement>().ActiveWindowContext.ShowView(PaneSize.Big, Container.Factory.Create<PaneText>(Container, Icons.Checkmark, new LocalizedText("Message.UnlockSucceeded"), new LocalizedText("Message.UnlockSucceededDetailed")));

        }

        public UnlockDialogViewModel Model {
            get; set;
        }

        public DocObj<LocalizedText> Error {
            get; set;
        }
    }
}
