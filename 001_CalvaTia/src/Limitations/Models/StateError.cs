/*
 * Shows an error pane whose message includes the response text from the last license query.
 */
using CalvaTia.Limitations.Messages;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;

namespace CalvaTia.Limitations.Models {
    public class StateError : StateBase {
        public StateError(Limitations limitations)
            : base(limitations) {
            State = new LocalizedText("Limitations.StateError.Title");
            // There is no progress message; the pane alone tells the user what went wrong.
            Message = null;
            Pane = Container.Factory.Create<PaneText>(
                Container,
                Common.Models.Icons.Error,
                new LocalizedText("Limitations.StateError.Title"),
                new LocalizedTextFormatted("Limitations.StateError.Message", Limitations.LicenseState.ResponseText.Value));
            Limitations.State.Value = this;
        }
    }
}
