/*
 * Expired-trial state that labels itself from the serial and shows the trial message. When
 * started, it asks Limitations to show the trial-expired view.
 */
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using CalvaTia.Limitations.Messages;

namespace CalvaTia.Limitations.Models {
    public class StateTrialExpired : StateBase {
        public StateTrialExpired() {
        }

        public StateTrialExpired(Limitations limitations)
            : base(limitations) {
            TrialCheck = Limitations.LimitationControl.TrialCheck.Value;
            State = new SerialToStateLocalizedText().Convert(Limitations.Serial.Value);
            Message = Container.Factory.Create<MessageTrial>(Limitations.Container, Limitations.LimitationControl.TrialCheck.Value);
            Limitations.State.Value = this;
        }

        public override void Start() {
            base.Start();
            // StateTrial starts this state only after the serial reports an expired trial.
            Limitations.RequestShowTrialExpired();
        }

        public ITrialCheck TrialCheck {
            get;
            set;
        }
    }
}
