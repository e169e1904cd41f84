/*
 * Tracks a trial that ends after a set number of checks. Shared integer document objects hold the
 * check and fix counts. The constructor builds the status text from them. While observing, their
 * PropertyChanged notifications rebuild that text, and a change to the check count also raises
 * TrialExpired once it exceeds MaxChecks.
 */
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Messages;
using MelmeTor.Model;

namespace CalvaTia.Limitations.Models
{
    /// <summary>
    /// Trial check for limited amount of checks
    /// </summary>
    public class TrialCheckLimitedChecks : Base, ITrialCheck
    {
        public TrialCheckLimitedChecks(
            Container container,
            DocObj<int> numChecks,
            DocObj<int> numFixes,
            uint maxChecks)
            : base(container)
        {
            StatusMessage = new DocObj<TextMessage>(Container, new TextMessage());

            NumChecks = numChecks;
            NumFixes = numFixes;
            MaxChecks = maxChecks;

            // Runs after the counters are assigned because IsExpired reads NumChecks;
            // StatusMessage was created first because this method only sets its Value.
            UpdateStatusMessage();
        }


        public const uint NUM_TRIAL_ACTIONS = 5;


        /// <summary>
        /// Create trial serial
        /// </summary>
        public static Serial CreateSerial()
        {
            var serial = Serial.Create(
                SlideProofFeatures.RANDOM_TOKEN_VERSION,
                Serial.FLAG_FEATURES_TRIAL_LIMITED_ACTIONS | Features.ToFeatureSet(Features.All),
                NUM_TRIAL_ACTIONS
            );
            return serial;
        }


        public bool IsExpired()
        {
            // The comparison is strict: with MaxChecks 5, a count of 5 is still active and 6 is
            // expired. Both operands widen to long, so a negative count does not wrap.
            return NumChecks.Value > MaxChecks;
        }

        public void StartObserving()
        {
            // The flag stops the handlers from being attached twice, which would run each of them
            // twice per change.
            if (!m_IsObserving)
            {
                NumChecks.PropertyChanged += OnCheckObjPropertyChanged;
                NumChecks.PropertyChanged += OnStatusObjPropertyChanged;
                NumFixes.PropertyChanged += OnStatusObjPropertyChanged;

                m_IsObserving = true;
            }

            // Runs even when already observing, so a count that is already past the limit reports
            // expiry at once.
            RaiseEventOnMainThreadIfExpired();
        }

        public void StopObserving()
        {
            if (m_IsObserving)
            {
                NumChecks.PropertyChanged -= OnCheckObjPropertyChanged;
                NumChecks.PropertyChanged -= OnStatusObjPropertyChanged;
                NumFixes.PropertyChanged -= OnStatusObjPropertyChanged;

                m_IsObserving = false;
            }
        }

        public event EventHandler<EventArgs> TrialExpired;

        private void OnCheckObjPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaiseEventOnMainThreadIfExpired();
        }

        private void RaiseEventOnMainThreadIfExpired()
        {
            // Handlers run synchronously on the thread that called StartObserving or changed
            // NumChecks, with null event args. They run again on each further change while
            // expired.
            if (IsExpired() && TrialExpired != null)
            {
                TrialExpired(this, null);
            }
        }

        private bool m_IsObserving = false;


        public DocObj<int> NumChecks { get; set; }

        public DocObj<int> NumFixes { get; set; }

        public uint MaxChecks { get; set; }


        public void TrialStarted(Serial serial)
        {
            StartedMessage = new DocObj<TextMessage>(
                Container,
                new TextMessage(Container,
                    new LocalizedText("TrialCheck.LocNumActions"),
                    new LocalizedTextFormatted("TrialCheck.NumActionsInfo", MaxChecks)
                )
            );
        }

        public void ResetTrialCounter()
        {
            // Zeroing the count makes IsExpired false for any MaxChecks.
            NumChecks.Value = 0;
            NumFixes.Value = 0;
        }



        public DocObj<TextMessage> StartedMessage { get; private set; }

        public DocObj<TextMessage> StatusMessage { get; private set; }

        private void OnStatusObjPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateStatusMessage();
        }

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
                // Remaining checks are MaxChecks minus the count, computed as long: MaxChecks 5
                // with 2 checks shows 3, and with 5 checks it shows 0 while not yet expired.
                StatusMessage.Value = new TextMessage(Container,
                    new LocalizedText("TrialCheck.LocNumActions"),
                    new LocalizedTextFormatted("TrialCheck.NumActionsInfo", MaxChecks - NumChecks.Value)
                );
            }
        }
    }
}
