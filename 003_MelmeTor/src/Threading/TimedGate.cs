using System;

namespace MelmeTor.Threading
{
    /// <summary>
    /// Timed gate is when an external event triggers the timer it waits for a fixed amount of time to elapse before.
    /// It is always trying to be the first one in the gate.
    /// Everyone else that enters after will do nothing.
    /// </summary>
    public class TimedGate
    {
        /// <summary>
        /// Delay is in milliseconds. The gate starts closed and untriggered.
        /// </summary>
        public TimedGate(int delay)
        {
            Delay = delay;
            Set = DateTime.MinValue;
        }

        /// <summary>
        /// The event that triggers the timer.
        /// </summary>
        public void Trigger()
        {
            Set = DateTime.Now;
        }

        /// <summary>
        /// An over indicator that a request trying to pass the gate is allowed to pass.
        /// </summary>
        public bool MustPass()
        {
            // MinValue marks the untriggered state, so an untouched gate never passes.
            if (Set == DateTime.MinValue) return false;
            // Local time is used, so a clock change can shorten or lengthen the wait. For example,
            // triggered at 10:00:00.000 with Delay 500, it passes from 10:00:00.500 on.
            return (Set.AddMilliseconds(Delay) <= DateTime.Now);
        }

        /// <summary>
        /// Reset the man gate.
        /// </summary>
        public void Reset()
        {
            Set = DateTime.MinValue;
        }

        /// <summary>
        /// Diagnostics.
        /// </summary>
        public override string ToString()
        {
            return string.Format("TimedGate : Delay= {0}, Set={1}", Delay, Set.ToString("HH':'mm':'ss.fff"));
        }

        #region Properties

        private DateTime Set { get; set; }
        private int Delay { get; set; }

        #endregion
    }
}
