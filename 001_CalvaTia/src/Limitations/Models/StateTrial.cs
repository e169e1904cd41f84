/*
 * Trial state that labels itself from the serial and shows a trial message tied to the trial
 * check. It moves to StateTrialExpired once the serial reports an expired trial.
 */
using System.ComponentModel;
using MelmeTor;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using CalvaTia.Limitations.Messages;

namespace CalvaTia.Limitations.Models {
    public class StateTrial : StateBase {
        public StateTrial() {
        }

        public StateTrial(Limitations limitations)
            : base(limitations) {
            TrialCheck = Limitations.LimitationControl.TrialCheck.Value;
            // Every PropertyChanged of the status message triggers the expiry check below.
            TrialCheck.StatusMessage.PropertyChanged += TrialCheck_OnPropertyChanged;
            State = new SerialToStateLocalizedText().Convert(Limitations.Serial.Value);
            Message = Container.Factory.Create<MessageTrial>(Limitations.Container, TrialCheck);
            Limitations.State.Value = this;
        }

        public ITrialCheck TrialCheck {
            get;
            set;
        }

        public void SwitchToNextState() {
            // A null or unexpired serial leaves the state unchanged.
            if (Utils.IsNotNull(Limitations.Serial.Value) && Limitations.Serial.Value.IsTrialExpired) {
                Container.Factory.Create<StateTrialExpired>(Limitations).Start();
            }
        }

        private void TrialCheck_OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            SwitchToNextState();
        }
    }
}
