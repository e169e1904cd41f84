/*
 * Unlocked state that only sets its label from the current serial and publishes itself; Start is
 * the base no-op.
 */
using System;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;

namespace CalvaTia.Limitations.Models {
    public class StateUnlocked : StateBase {
        public StateUnlocked() {
        }

        public StateUnlocked(Limitations limitations)
            : base(limitations) {
            State = new SerialToStateLocalizedText().Convert(Limitations.Serial.Value);
            Limitations.State.Value = this;
        }
    }
}
