/*
 * Tracks a trial that ends on a stored expiry date, or when the held serial reports that its trial
 * has expired. The expiry date lives in a preference document object, and TrialStarted copies it
 * from the serial and builds the started message. StartObserving starts a repeating timer and also
 * updates once at once. Each update is queued to the main thread, rebuilds the status text and
 * raises TrialExpired while the trial is expired.
 */
using System;
using System.Globalization;
using System.Threading;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Messages;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Limitations.Models
{
    /// <summary>
    /// Trial check for limited amount of time
    /// </summary>
    public class TrialCheckLimitedTime : Base, ITrialCheck
    {
        public TrialCheckLimitedTime(Container container, DocObj<Serial> serial)
            : base(container)
        {
            Serial = serial;
            StatusMessage = new DocObj<TextMessage>(Container, new TextMessage());
            // Defaults to DateTime.MinValue, which the current time always exceeds, so IsExpired
            // is true until TrialStarted stores a real date.
            TrialExpiryDate = DocFactory.CreatePref<DateTime>(Container, "TrialExpiryDate", DateTime.MinValue);
        }


        public static readonly int TRIAL_DURATION_DAYS_DEFAULT = 14;
        public static readonly int TRIAL_DURATION_DAYS_MAX = 90;

        public static readonly int TIMER_INTERVAL_SECONDS_DEBUG = 10;
        public static readonly int TIMER_INTERVAL_SECONDS_RELEASE = 300;


        /// <summary>
        /// Create trial serial
        /// </summary>
        public static Serial CreateSerial()
        {
            var serial = MelmeTor.Application.Limitations.Serial.Create(
                SlideProofFeatures.RANDOM_TOKEN_VERSION,
                MelmeTor.Application.Limitations.Serial.FLAG_FEATURES_TRIAL_LIMITED_TIME | Features.ToFeatureSet(Features.All),
                (uint) TRIAL_DURATION_DAYS_DEFAULT
            );
            return serial;
        }


        /// <summary>
        /// True if trial expired
        /// </summary>
        public bool IsExpired()
        {
            // The date check comes first, so the serial check only matters while the stored date
            // is still in the future.
            if (DateTime.UtcNow > TrialExpiryDate.Value)
            {
                return true;
            }

            /// Suspended serial serves as a way to force trial expiry remotely
            if (Utils.IsNotNull(Serial.Value) && Serial.Value.IsTrialExpired)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Start update timer
        /// </summary>
        public void StartObserving()
        {
            // Only one timer is created; every call still refreshes at once instead of waiting a
            // full interval for the first tick.
            if (Utils.IsNull(UpdateTimer))
            {
                UpdateTimer = TimerUtils.Repeat(TimeSpan.FromSeconds(TimerIntervalSeconds), UpdateOfMainThread, true, Execute.Mode.MainThread);
            }

            UpdateOfMainThread();
        }

        /// <summary>
        /// Stop update timer
        /// </summary>
        public void StopObserving()
        {
            if (Utils.IsNotNull(UpdateTimer))
            {
                UpdateTimer.Stop();
                UpdateTimer = null;
            }
        }

        public event EventHandler<EventArgs> TrialExpired;

        private void RaiseEvent()
        {
            if (TrialExpired != null)
            {
                TrialExpired(this, null);
            }
        }


        public void TrialStarted(Serial serial)
        {
            // Validity and trial type are read from the passed serial, but the date is taken from
            // the held Serial object. When the check fails, the stored date stays as it was.
            if (serial.IsValidSerial() && serial.IsTrialLimitedTime)
            {
                TrialExpiryDate.Value = Serial.Value.ToExpiryDate();
            }

            StartedMessage = new DocObj<TextMessage>(
                Container,
                new TextMessage(Container,
                    new LocalizedText("TrialCheck.LocNumDays"),
                    new LocalizedTextFormatted("TrialCheck.NumDaysInfo", ExpiryTimeText)
                )
            );
        }

        /// <summary>
        /// Resets trial expiry date
        /// </summary>
        public void ResetTrialCounter()
        {
            // Setting the expiry to the current instant ends the trial: on the next check UtcNow
            // is later, so IsExpired returns true and the queued update raises TrialExpired.
            TrialExpiryDate.Value = DateTime.UtcNow;

            UpdateOfMainThread();
        }


        public DocObj<TextMessage> StartedMessage { get; private set; }

        public DocObj<TextMessage> StatusMessage { get; private set; }


        private void UpdateOfMainThread()
        {
            // Queued asynchronously to the main thread, so the caller, including a timer tick,
            // does not wait for the update.
            Execute.Call(UpdateOnMainThread, Execute.Mode.MainThreadAsync);
        }

        private void UpdateOnMainThread()
        {
            UpdateStatusMessage();

            // Raised on every update while expired, so handlers are called again on each timer
            // tick.
            if (IsExpired())
            {
                RaiseEvent();
            }
        }

        #region Helpers

        private void UpdateStatusMessage()
        {
            if (IsExpired())
            {
                StatusMessage.Value = new TextMessage(Container,
                    new LocalizedText("TrialCheck.LocTrialExpired"),
                    new LocalizedText("TrialCheck.TrialExpired")
                );
            }
            else
            {
                StatusMessage.Value = new TextMessage(Container,
                    new LocalizedText("TrialCheck.LocNumDaysLeft"),
                    new LocalizedTextFormatted("TrialCheck.NumDaysInfo", DaysLeft)
                );
            }
        }

        /// <summary>
        /// Whole number of days left
        /// </summary>
        int DaysLeft
        {
            get
            {
                // Rounds the remaining days with Math.Round's default round-to-even rule and
                // clamps past dates to 0: 2.4 days gives 2, 2.5 gives 2, 3.5 gives 4, and -1.2
                // gives 0.
                return (int)Math.Max(0, Math.Round((TrialExpiryDate.Value - DateTime.UtcNow).TotalDays));
            }
        }

        /// <summary>
        /// Localized expiry date text
        /// </summary>
        string ExpiryTimeText
        {
            get
            {
                // Only the full date-time pattern is taken from the culture named by the
                // localization database's language. The stored value is formatted without any
                // time-zone conversion.
                string pattern = CultureInfo.CreateSpecificCulture(MelmeTor.Patterns.Singleton<LocalizationDatabase>.Instance.Language).DateTimeFormat.FullDateTimePattern;
                var date = TrialExpiryDate.Value.ToString(pattern);
                return date;
            }
        }

        /// <summary>
        /// Timer interval
        /// </summary>
        int TimerIntervalSeconds
        {
            get { return Utils.IsDebug() ? TIMER_INTERVAL_SECONDS_DEBUG : TIMER_INTERVAL_SECONDS_RELEASE; }
        }

        /// <summary>
        /// Trial expiry date
        /// </summary>
        private DocObj<DateTime> TrialExpiryDate { get; set; }

        /// <summary>
        /// Trial serial
        /// </summary>
        private DocObj<Serial> Serial { get; set; }

        System.Windows.Forms.Timer UpdateTimer;

        #endregion
    }
}
