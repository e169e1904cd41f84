/*
 * Runs an action once, after a quiet period on the dispatcher thread. Each Trigger restarts the
 * countdown, which is one second by default, so a burst of triggers ends in a single call.
 */
using System;
using System.Windows.Threading;

namespace MelmeTor.Threading
{
    public class DelayedActionTimer
    {
        private Action mAction;
        private DispatcherTimer mTimer;

        public DelayedActionTimer()
            : this(new TimeSpan(0, 0, 1))
        {
        }

        public DelayedActionTimer(TimeSpan delay)
        {
            mTimer = new DispatcherTimer();
            mTimer.Tick += Tick;
            mTimer.Interval = delay;
        }

        public Action Action
        {
            get { return mAction; }
            set { mAction = value; }
        }

        public void Trigger()
        {
            // Stopping before starting resets the elapsed time, so the delay counts from the
            // latest Trigger.
            mTimer.Stop();
            mTimer.Start();
        }

        public void Stop()
        {
            mTimer.Stop();
        }

        private void Tick(object sender, EventArgs e)
        {
            Action.Invoke();
            // Stopping after the call makes the timer fire once per Trigger instead of every
            // interval.
            mTimer.Stop();
        }
    }
}
