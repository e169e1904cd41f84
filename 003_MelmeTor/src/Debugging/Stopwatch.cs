using System;
using MelmeTor.Logging;

namespace MelmeTor.Debugging
{
    /// <summary>
    /// Times a call.
    /// </summary>
    public static class Stopwatch
    {
        public static TimeSpan Call(Action action)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            action();
            watch.Stop();
            return watch.Elapsed;
        }

        /// <summary>
        /// Runs the action and writes its duration under the title to the log; with logAlways
        /// false only calls of a second or more are written.
        /// </summary>
        public static TimeSpan CallAndLogDuration(Action action, string title, bool logAlways)
        {
            var time = Call(action);
            if (logAlways || time.TotalSeconds >= 1)
                Logger.Instance.Debug("{0} took {1} ms", title, (long)time.TotalMilliseconds);
            return time;
        }
    }
}
