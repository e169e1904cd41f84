/*
 * Wraps ClickOnce's asynchronous update check and update behind caller callbacks. Each public call
 * creates a short-lived helper that subscribes to the current ApplicationDeployment's events and
 * forwards their results to the callbacks registered on it. The helper is disposed from its own
 * completion callback, which also zeroes the shared numAttempts gate. When no ClickOnce install is
 * detected, a non-null completion callback is invoked at once with a negative result. A call made
 * while another check or update is running does nothing.
 */
using System;
using System.ComponentModel;
using System.Deployment.Application;
using MelmeTor.Logging;
using MelmeTor.Threading;

namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// Utility class for obtaining information about updates published over ClickOnce.
    /// </summary>
    public partial class ClickOnceUpdater
    {
        #region Check For Update

        /// <summary>
        /// Callback for update check.
        /// </summary>
        public delegate void CheckForUpdateCallback(Boolean updateAvailable, String availableVersion);

        /// <summary>
        /// The counter is static and shared by CheckForUpdate and Update across all instances. Work
        /// starts only when Inc returns 1, i.e. no check or update is running; the counter is zeroed
        /// when it reports. On any other result the call returns and its callback is never invoked.
        /// </summary>
        static AtomicCounter numAttempts = new AtomicCounter(new MelmeTor.Model.Container());

        /// <summary>
        /// Checks whether an update of the application was published over ClickOnce.
        /// </summary>
        public void CheckForUpdate(CheckForUpdateCallback callback)
        {
            if (CheckForUpdateHelper.IsClickOnceAppInstalled)
            {
                // Example: while a check is running the counter stays at 1, so an Update started
                // now sees 2 and does nothing until that check completes and zeroes the counter.
                if (numAttempts.Inc() == 1)
                {
                    var helper = new CheckForUpdateHelper();
                    // The callback is attached before the check starts so the completion event
                    // finds it. Zeroing the counter before calling back lets the caller's callback
                    // start a new check or update, and disposing last detaches the helper from the
                    // deployment events.
                    helper.AddCheckForUpdateCallback(delegate(Boolean updateAvailable, String availableVersion)
                    {
                        numAttempts.Zerorize();
                        if (callback != null) callback(updateAvailable, availableVersion);
                        helper.Dispose();
                    });
                    helper.CheckForUpdate();
                }
            }
            else if (callback != null)
            {
                // Without a ClickOnce install the caller hears back synchronously that no update
                // exists, and the counter is left untouched.
                callback(false, null);
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Callback for update progress notification.
        /// </summary>
        /// <param name="bytesCompleted">Bytes downloaded</param>
        /// <param name="bytesTotal">Total number of bytes to download</param>
        /// <param name="percentage">Completion of downloading</param>
        public delegate void UpdateProgressCallback(Int64 bytesCompleted, Int64 bytesTotal, Int32 percentage);

        /// <summary>
        /// Callback for update notification.
        /// </summary>
        /// <param name="successful">True for finished, False when cancelled or with error</param>
        public delegate void UpdateCallback(Boolean successful);

        /// <summary>
        /// Updates the application to the latest version published over ClickOnce.
        /// </summary>
        public void Update(UpdateProgressCallback progressCallback, UpdateCallback completedCallback)
        {
            if (UpdateHelper.IsClickOnceAppInstalled)
            {
                if (numAttempts.Inc() == 1)
                {
                    var helper = new UpdateHelper();

                    // Progress is forwarded as it arrives; a null progressCallback only suppresses
                    // the forwarding, not the update.
                    helper.AddUpdateProgressCallback(new UpdateProgressCallback(delegate(Int64 bytesCompleted, Int64 bytesTotal, Int32 percentage)
                    {
                        if (progressCallback != null) progressCallback(bytesCompleted, bytesTotal, percentage);
                    }));

                    // Same order as in CheckForUpdate: reopen the gate, report the result, then
                    // detach the helper.
                    helper.AddUpdateCompletedCallback(new UpdateCallback(delegate(Boolean successful)
                    {
                        numAttempts.Zerorize();
                        if (completedCallback != null) completedCallback(successful);
                        helper.Dispose();
                    }));

                    helper.Update();
                }
            }
            else if (completedCallback != null)
            {
                // false here means the update could not run at all, the same value reported for a
                // cancelled or failed update.
                completedCallback(false);
            }
        }
        #endregion

        #region Helpers

        private sealed partial class CheckForUpdateHelper : IDisposable
        {
            /// <summary>
            /// A multicast delegate; every registered callback receives the single completion
            /// result.
            /// </summary>
            private CheckForUpdateCallback CheckForUpdateCallbacks;
            private readonly ApplicationDeployment applicationDeployment;

            public CheckForUpdateHelper()
            {
                // Subscriptions exist only for a network-deployed app; otherwise
                // applicationDeployment stays null, and both Dispose and CheckForUpdate skip it.
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    this.applicationDeployment = ApplicationDeployment.CurrentDeployment;
                    this.applicationDeployment.CheckForUpdateProgressChanged += CheckForUpdateProgressChanged;
                    this.applicationDeployment.CheckForUpdateCompleted += CheckForUpdateCompleted;
                }
            }

            public void Dispose()
            {
                if (this.applicationDeployment != null)
                {
                    this.applicationDeployment.CheckForUpdateProgressChanged -= CheckForUpdateProgressChanged;
                    this.applicationDeployment.CheckForUpdateCompleted -= CheckForUpdateCompleted;
                }

                if (this.CheckForUpdateCallbacks != null)
                {
                    // GetInvocationList returns a copy, so removing each callback while looping
                    // over it is allowed; afterwards the field is null.
                    foreach (CheckForUpdateCallback c in CheckForUpdateCallbacks.GetInvocationList())
                    {
                        RemoveCheckForUpdateCallback(c);
                    }
                }
            }

            public void AddCheckForUpdateCallback(CheckForUpdateCallback callback)
            {
                CheckForUpdateCallbacks += callback;
            }

            internal void RemoveCheckForUpdateCallback(CheckForUpdateCallback callback)
            {
                CheckForUpdateCallbacks -= callback;
            }

            public void CheckForUpdate()
            {
                // Start check asynchronously; the result is delivered to CheckForUpdateCompleted.
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    this.applicationDeployment.CheckForUpdateAsync();
                }
            }

            /// <summary>
            /// Progress of the check is not passed on to callers.
            /// </summary>
            private void CheckForUpdateProgressChanged(object sender, DeploymentProgressChangedEventArgs e) { }

            private void CheckForUpdateCompleted(object sender, CheckForUpdateCompletedEventArgs e)
            {
                // Only real errors are logged; a cancellation is reported without a log line.
                if (!e.Cancelled && e.Error != null)
                {
                    Logger.Debug(("Check for update failed: ") + e.Error.Message);
                }

                if (CheckForUpdateCallbacks != null)
                {
                    // Reading UpdateAvailable or AvailableVersion on a cancelled or failed result
                    // throws, so both cases are mapped to (false, null) before any result property
                    // is touched. Example: a network error gives (false, null), while a successful
                    // check finding version 2.1 gives (true, "2.1").
                    if (e.Cancelled || e.Error != null)
                    {
                        CheckForUpdateCallbacks(false, null);
                    }
                    else
                    {
                        CheckForUpdateCallbacks(e.UpdateAvailable, e.AvailableVersion != null ? e.AvailableVersion.ToString() : null);
                    }
                }
            }
        }

        private sealed partial class UpdateHelper : IDisposable
        {
            /// <summary>
            /// Two separate multicast lists: progress callbacks may fire many times during one
            /// update, completion callbacks once at its end.
            /// </summary>
            private UpdateCallback UpdateCompletedCallbacks;
            private UpdateProgressCallback UpdateProgressCallbacks;
            private readonly ApplicationDeployment applicationDeployment;

            public UpdateHelper()
            {
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    this.applicationDeployment = ApplicationDeployment.CurrentDeployment;
                    this.applicationDeployment.UpdateProgressChanged += UpdateProgressChanged;
                    this.applicationDeployment.UpdateCompleted += UpdateCompleted;
                }
            }

            /// <summary>
            /// Detaches from the deployment events first, so later progress or completion no longer
            /// reaches this helper, then empties both callback lists.
            /// </summary>
            public void Dispose()
            {
                if (this.applicationDeployment != null)
                {
                    this.applicationDeployment.UpdateProgressChanged -= UpdateProgressChanged;
                    this.applicationDeployment.UpdateCompleted -= UpdateCompleted;
                }

                if (this.UpdateCompletedCallbacks != null)
                {
                    foreach (UpdateCallback c in UpdateCompletedCallbacks.GetInvocationList())
                    {
                        RemoveUpdateCompletedCallback(c);
                    }
                }

                if (this.UpdateProgressCallbacks != null)
                {
                    foreach (UpdateProgressCallback c in UpdateProgressCallbacks.GetInvocationList())
                    {
                        RemoveUpdateProgressCallback(c);
                    }
                }
            }

            /// <summary>
            /// Callbacks are expected to be added before Update is called, as the completion path
            /// in the outer Update does.
            /// </summary>
            public void AddUpdateProgressCallback(UpdateProgressCallback callback)
            {
                UpdateProgressCallbacks += callback;
            }


            public void AddUpdateCompletedCallback(UpdateCallback callback)
            {
                UpdateCompletedCallbacks += callback;
            }


            internal void RemoveUpdateProgressCallback(UpdateProgressCallback callback)
            {
                UpdateProgressCallbacks -= callback;
            }

            internal void RemoveUpdateCompletedCallback(UpdateCallback callback)
            {
                UpdateCompletedCallbacks -= callback;
            }

            public void Update()
            {
                // Update asynchronously; progress and completion are delivered to the handlers attached in the constructor.
                if (ApplicationDeployment.IsNetworkDeployed)
                {
                    applicationDeployment.UpdateAsync();
                }
            }

            private void UpdateProgressChanged(object sender, DeploymentProgressChangedEventArgs e)
            {
                if (UpdateProgressCallbacks != null)
                {
                    // BytesCompleted, BytesTotal and ProgressPercentage are passed through
                    // unchanged, in the callback's argument order.
                    UpdateProgressCallbacks(e.BytesCompleted, e.BytesTotal, e.ProgressPercentage);
                }
            }

            private void UpdateCompleted(object sender, AsyncCompletedEventArgs e)
            {
                // A failed update is logged at error level, unlike the check, which logs at debug
                // level.
                if (!e.Cancelled && e.Error != null)
                {
                    Logger.ErrorException(("Update failed with error."), e.Error);
                }
                if (UpdateCompletedCallbacks != null)
                {
                    // Success means neither cancelled nor failed; both other cases give false.
                    UpdateCompletedCallbacks(!e.Cancelled && e.Error == null);
                }
            }
        }

        #endregion
    }
}
