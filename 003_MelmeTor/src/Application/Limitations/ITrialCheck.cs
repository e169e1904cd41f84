using System;
using MelmeTor.Application.Messages;
using MelmeTor.Model;

namespace MelmeTor.Application.Limitations
{
    /// <summary>
    /// Watches one kind of trial limit (time, number of actions) for LimitationControl, which
    /// starts and stops the observation and reacts to TrialExpired.
    /// </summary>
    public interface ITrialCheck
    {
        bool IsExpired();

        void StartObserving();
        void StopObserving();

        event EventHandler<EventArgs> TrialExpired;

        /// <summary>
        /// Called once for a newly created trial serial.
        /// </summary>
        void TrialStarted(Serial serial);

        void ResetTrialCounter();

        /// <summary>
        /// Shown when the trial starts; null before TrialStarted.
        /// </summary>
        DocObj<TextMessage> StartedMessage { get; }

        /// <summary>
        /// The current state of the trial (what is left, or expired).
        /// </summary>
        DocObj<TextMessage> StatusMessage { get; }
    }
}
