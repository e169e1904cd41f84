/*
 * Takes its label from the current serial. Start routes to registration when the user is not
 * registered, and otherwise to the license check.
 */
using System;
using MelmeTor.Application.Limitations;

namespace CalvaTia.Limitations.Models {
    public class StateInitial : StateBase {
        public StateInitial(Limitations limitations)
            : base(limitations) {
            State = new SerialToStateLocalizedText().Convert(limitations.Serial.Value);
        }

        public override void Start() {
            base.Start();
            if (!Limitations.IsRegistered.Value) {
                Container.Factory.Create<StateRegister>(Limitations).Start();
                return;
            }
            Container.Factory.Create<StateCheckLicense>(Limitations).Start();
        }
    }
}
