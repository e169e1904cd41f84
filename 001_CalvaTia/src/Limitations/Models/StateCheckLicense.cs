/*
 * Checks the license with the online license service in the background and turns the reply into a
 * Serial. Start queries only when there is no serial, a trial serial or an online-license serial;
 * an offline registered serial goes straight to the next state. A successful reply replaces
 * Limitations.Serial and moves on to StateCheckPreferences. An exception is logged, shown as
 * LicenseState.ErrorText, and moves Limitations to its next state without the preference sync.
 * Helper methods build the panes that Limitations shows for trial start, trial expiry and
 * reactivation.
 */
using System;
using System.Collections.Generic;

using CalvaTia.Limitations.Messages;

using MelmeTor;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Limitations.Models {
    public class StateCheckLicense : StateBase {
        public StateCheckLicense(Limitations limitations)
            : base(limitations) {
            State = new LocalizedText("Limitations.StateCheckLicense");
            Message = new MessageProgress(Limitations.Container, new LocalizedText("Limitations.Progress.Serial"));
            // Publishing here means Limitations reports this state as soon as it is created,
            // before Start runs.
            Limitations.State.Value = this;
        }

        public override void Start() {
            base.Start();
            if (Utils.IsNull(Limitations.Serial.Value) || Limitations.Serial.Value.IsTrial || Limitations.Serial.Value.IsOnlineLicense) {
                QueryLicenseAsync();
                return;
            }
            SwitchToNextState();
        }

        public void SwitchToStateCheckPreferences() {
            Container.Factory.Create<StateCheckPreferences>(Limitations).Start();
        }

        public virtual void SwitchToNextState() {
            Container.ComponentByType<Limitations>().SwitchToNextState();
        }

        public void ShowTrialStartedPane() {
            // The expiry date is printed with the current culture's short date pattern, for
            // example month/day/year under en-US. Serial.Value must be non-null when this is
            // called.
            PaneText paneText = Container.Factory.Create<PaneText>(Container, Common.Models.Icons.Information, new LocalizedText("Message.TrialStarted"), new LocalizedTextFormatted("Message.TrialValidUntil", Limitations.Serial.Value.ToExpiryDate().ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)));
            Limitations.ShowView(paneText, PaneMode.Normal);
        }

        public void ShowTrialExpiredPane() {
            Limitations.RequestShowTrialExpired();
        }

        public void ShowLicenseReactivatedPane() {
            PaneText paneText = Container.Factory.Create<PaneText>(Container, Common.Models.Icons.Checkmark, new LocalizedText("App.License.Reactivated.Heading"), new LocalizedText("App.License.Reactivated.Message"));
            Limitations.ShowView(paneText, PaneMode.Normal);

        }

        public void ClearException() {
            // Cleared before each query so that an error from an earlier attempt does not remain.
            Limitations.LicenseState.ErrorText.Value = null;
        }

        public void HandleException(Exception ex) {
            Logger.LogException(ex);
            // The full exception text, stack trace included, is passed through Limit(500) before
            // it is formatted into the message.
            Limitations.LicenseState.ErrorText.Value = new LocalizedTextFormatted("Limitations.Error.Simple", ex.ToString().Limit(500));
        }

        public virtual void QueryLicenseAsync() {
            // The current serial is read on the calling thread, and only its email is handed to
            // the worker.
            Serial currentSerial = Limitations.Serial.Value;
            Serial serial = null;
            // serial and answered are captured by both delegates: the worker sets them and the
            // completion reads them.
            bool answered = false;
            ClearException();
            Action workItem = delegate {
                serial = CheckOnlineLicense(Utils.IsNotNull(currentSerial) ? currentSerial.Email : null);
                answered = true;
            };
            Action workItemCompleted = delegate {
                // RunAsync calls this after a failed query too: then the serial stays as it is.
                if (!answered) return;
                Limitations.Serial.Value = serial;
                SwitchToStateCheckPreferences();
            };
            // On an exception the error is recorded and Limitations advances directly, so
            // StateCheckPreferences is skipped.
            Container.ComponentByType<WorkerThreadPool>()
                .RunAsync(
                    workItem, workItemCompleted, delegate(Exception exception) { 
                        HandleException(exception); 
                        SwitchToNextState(); }, string.Format("{0}.{1}", "StateCheckLicense", "QueryLicenseAsync"));
        }
        public Serial CheckOnlineLicense(string email) {
            Logger.Debug("QueryLicense({0}) - begin...", GetType().Name);
            LicenseServiceClient3 licenseServiceClient = Container.Factory.Create<LicenseServiceClient3>(Container);
            Features.ToFeatureSet(Features.All);
            // The reply is a key/value map. Its response code, text and license state are copied
            // into LicenseState before the serial is built from the same map, and Requested
            // becomes true only for ACTIVE_BUT_UNREGISTERED.
            Dictionary<string, object> response = licenseServiceClient.QueryLicense(licenseServiceClient.CreateArgs());
            int    responseCode = response.GetT<int>(LicenseService3Consts.KEY_RESPONSE_CODE);
            string responseText = response.GetT<string>( LicenseService3Consts.KEY_RESPONSE_TEXT);
            LicenseState2 responseLicense = response.GetParseEnum<LicenseState2>(LicenseService3Consts.KEY_LICENSE_STATE);
            Limitations.LicenseState.ResponseCode.Value = responseCode;
            Limitations.LicenseState.ResponseState.Value = responseLicense;
            Limitations.LicenseState.ResponseText.Value = responseText;
            Limitations.LicenseState.Requested.Value = (responseLicense == LicenseState2.ACTIVE_BUT_UNREGISTERED);
            Serial serial = ToSerial(response);

            if (Utils.IsNotNull(serial)) {
                Logger.Debug("QueryLicense({0}) - end done, {1}", GetType().Name, responseLicense);
            }
            else {
                Logger.Debug("QueryLicense({0}) - end failed, {1}, {2}...", GetType().Name, responseLicense, responseText);
            }
            return serial;
        }


        /// <summary>
        /// Builds the serial's flags from the online state, always adding the feature set of
        /// Features.All. UNLOCKED gives only the online flag. TRIAL adds the time-limited flag and
        /// carries the expiry date. EXPIRED and ACTIVE_BUT_UNREGISTERED add both trial flags and no
        /// date. Any other state returns null, which the completion then stores as the serial.
        /// </summary>
        public Serial ToSerial(Dictionary<string, object> resp) {
            // 1. Check license state
            LicenseState2 licenseState = resp.GetParseEnum<LicenseState2>(LicenseService3Consts.KEY_LICENSE_STATE);
            DateTime licenseExpiryDate = resp.GetT<DateTime>(LicenseService3Consts.KEY_LICENSE_EXPIRY_DATE);
            if (licenseState == LicenseState2.UNLOCKED) {
                return Serial.Create(0, Serial.FLAG_FEATURES_ONLINE_LICENSE | Features.ToFeatureSet(Features.All));
            }
            else if (licenseState == LicenseState2.TRIAL) {
                return Serial.Create(0, Serial.FLAG_FEATURES_ONLINE_LICENSE | Serial.FLAG_FEATURES_TRIAL_LIMITED_TIME | Features.ToFeatureSet(Features.All), licenseExpiryDate);
            }
            else if (licenseState == LicenseState2.EXPIRED || licenseState == LicenseState2.ACTIVE_BUT_UNREGISTERED) {
                return Serial.Create(0, Serial.FLAG_FEATURES_ONLINE_LICENSE | Serial.FLAG_FEATURES_TRIAL_LIMITED_TIME | Serial.FLAG_FEATURES_TRIAL_EXPIRED | Features.ToFeatureSet(Features.All));
            }
            else return null;
        }

        public void UnsubscribeEmail() {
            // Stores a true preference flag; nothing in this class reads it back.
            Container.ComponentByType<MelmeTor.Application.Preferences.AppPreferences>().Set("Command.License.IsUnsubscribed", true);
        }
    }
}
