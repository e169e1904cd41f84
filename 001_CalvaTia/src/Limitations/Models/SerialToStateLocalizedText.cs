/*
 * Maps a serial to the text key that names its license status, choosing from the online or the
 * offline family of keys. Each result is the key wrapped in an UnlocalizedText.
 */
using System;
using MelmeTor;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Extensions;

namespace CalvaTia.Limitations.Models {
    public class SerialToStateLocalizedText : IConverter<Serial, LocalizedText> {
        public SerialToStateLocalizedText() {
        }

        public Type SupportedType() {
            return typeof(Serial);
        }

        public LocalizedText Convert(Serial serial) {
            // A null serial means there is no license at all and yields the not-registered key.
            if (Utils.IsNotNull(serial)) {
                if (serial.IsOnlineLicense) {
                    // Expiry is tested before trial, so a serial that reports both gets the
                    // expired key. An online trial that has not expired yields
                    // App.OnlineLicense.Trial.
                    if (serial.IsTrialExpired) {
                        return new UnlocalizedText("App.OnlineLicense.Expired");
                    }
                    if (serial.IsTrial) {
                        return new UnlocalizedText("App.OnlineLicense.Trial");
                    }
                    return new UnlocalizedText("App.OnlineLicense.Registered");
                }
                if (serial.IsTrialExpired) {
                    return new UnlocalizedText("App.Serial.TrialExpired");
                }
                if (serial.IsTrial) {
                    return new UnlocalizedText("App.Serial.Trial");
                }
                return new UnlocalizedText("App.Serial.Registered");
            }
            return new UnlocalizedText("App.Serial.NotRegistered");

        }
    }
}
