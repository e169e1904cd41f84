/*
 * Registration state that shows a PaneRegister in exclusive mode. It carries two settings, a flag
 * to force the built-in email and a fallback email, which PaneRegister can read through the state
 * it is given.
 */
using MelmeTor.Application.Localization;

namespace CalvaTia.Limitations.Models {
    public class StateRegister : StateBase {
        public StateRegister() {

        }

        public StateRegister(Limitations limitations)
            : base(limitations) {
            State = new LocalizedText("Limitations.StateRegister");
            Pane = new PaneRegister(Container, this);
            PaneMode = PaneMode.Exclusive;
            Limitations.State.Value = this;
        }

        public bool ForceRegistrationWithBuiltInEmail {
            get; set;
        }

        public string EmailFallback {
            get; set;
        }
    }
}
