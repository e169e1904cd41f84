/*
 * Fetches preferences from the license service on a worker thread, mirrors them into the app
 * preferences, and then advances Limitations. A failed fetch skips the sync and advances all the
 * same.
 */
using System.Collections.Generic;
using System.Linq;

using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;
using MelmeTor.Extensions;
using MelmeTor.Threading;

using CalvaTia.Limitations.Messages;

namespace CalvaTia.Limitations.Models {
    public class StateCheckPreferences : StateBase {
        public StateCheckPreferences() {

        }

        public StateCheckPreferences(Limitations limitations)
            : base(limitations) {
            State = new LocalizedText("Limitations.StateCheckPreferences");
            Message = new MessageProgress(Limitations.Container, new LocalizedText("Limitations.Progress.Serial"));
            Limitations.State.Value = this;
        }

        public override void Start() {
            base.Start();
            Dictionary<string, object> onlinePrefs = new Dictionary<string, object>();
            Container.ComponentByType<WorkerThreadPool>().RunAsync(delegate {
                onlinePrefs = new LicenseServiceClient3(Container).QueryPreferences();
            }, delegate {
                Apply(onlinePrefs);
                SwitchToNextState();
            }, delegate(System.Exception ex) {
                SwitchToNextState();
            }, string.Format("{0}.{1}", "StateCheckPreferences", "GetOnlinePreferencesAsync"));
        }

        /// <summary>
        /// Syncs in three steps. Keys that were recorded as online before but are missing now are
        /// collected, the online key list is replaced, and then the stale keys are deleted and
        /// every received key is written. For example, with stored online keys A and B and a reply
        /// of B and C, A is deleted, B and C become the online keys, and both are set. An empty
        /// reply deletes every previously online key.
        /// </summary>
        public virtual void Apply(Dictionary<string, object> onlinePreferences) {
            using (LogScope logScopeForResult = new LogScope(Logger, "{0}.Apply({1}) - end", GetType().Name, onlinePreferences.Count)) {
                var appPreferences = Container.ComponentByType<MelmeTor.Application.Preferences.AppPreferences>();
                // Computed before SetOnlineKeys replaces the stored list.
                string[] onlinePrefsToDelete = appPreferences.GetOnlineKeys().Except(onlinePreferences.Keys).ToArray();
                appPreferences.SetOnlineKeys(onlinePreferences.Keys.ToArray());
                foreach (var prefToDelete in onlinePrefsToDelete) {
                    Logger.Debug("  delete old preference {0}", prefToDelete);
                    appPreferences.DeleteKey(prefToDelete);
                }
                foreach (KeyValuePair<string, object> pref in onlinePreferences) {
                    Logger.Debug("  sync preference {0} = {1}", pref.Key, pref.Value);
                    appPreferences.Set(pref.Key, pref.Value);
                }
            }
        }

        public void SwitchToNextState() {
            Container.ComponentByType<Limitations>().SwitchToNextState();
        }
    }
}
