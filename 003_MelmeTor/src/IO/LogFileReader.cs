/*
 * Polls a caller-supplied function on a worker-pool thread. Each non-null value that differs from
 * the previous one is stored in Current and split into lines, and LineReceived is raised for lines
 * not seen before. Polling stops when the end detector accepts a line or when nothing new has
 * arrived within the timeout, after which the End sync point is fired. Both stop paths run through
 * the reader's own DataReceived and TimedOut handlers, which are subscribed in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace MelmeTor.IO
{
    public class LogFileReader : Base, IDisposable
    {
        public LogFileReader(Container container, Func<string> func, Predicate<string> endDetector,
            TimeSpan timeout, TimeSpan sleeptime) : base(container)
        {
            FileNameRetrieveFunc = func;
            EndDetector = endDetector;
            Timeout = timeout;
            SleepTime = sleeptime;
            End = new SyncPoint();
            DataReceived += DataReceivedCallback;
            TimedOut += TimedOutCallback;
        }

        #region Public events

        public event EventHandler DataReceived;

        public event EventHandler<LineReceivedEventArgs> LineReceived;

        public event EventHandler TimedOut;

        #endregion

        private Func<string> FileNameRetrieveFunc { get; set; }
        private Predicate<string> EndDetector { get; set; }
        private TimeSpan Timeout { get; set; }
        private TimeSpan SleepTime { get; set; }

        public SyncPoint End { get; set; }
        private bool IsRunning { get; set; }
        public string Current { get; set; }

        /// <summary>
        /// These are the lines already raised. Their count is how many leading lines of each new
        /// value are skipped, which assumes each new value extends the previous one.
        /// </summary>
        private readonly List<string> parsedLines = new List<string>();

        public void Start()
        {
            // Returns at once. The polling loop runs in StartInternal on a worker from the
            // container's WorkerThreadPool.
            Container.ComponentByType<WorkerThreadPool>().StartWork(StartInternal);
        }
        #region File callbacks

        private void DataReceivedCallback(object s, EventArgs e)
        {
            foreach (string line in Current.SplitByNewLine().Skip(parsedLines.Count()))
            {
                parsedLines.Add(line);
                // A matching line ends the loop only after this pass, so the remaining lines of
                // the current value are still raised.
                if (EndDetector(line))
                {
                    IsRunning = false;
                }
                if (LineReceived != null)
                {
                    LineReceived(this, new LineReceivedEventArgs(line));
                }
            }
        }

        private void TimedOutCallback(object s, EventArgs e)
        {
            IsRunning = false;
        }

        #endregion

        public void Dispose()
        {
            if (End != null)
            {
                End.Dispose();
                End = null;
            }
        }

        #region Internal logic

        private void StartInternal()
        {
            IsRunning = true;

            var lastReceived = DateTime.UtcNow;
            while (IsRunning)
            {
                string mostRecentFilename = FileNameRetrieveFunc();

                // A null or unchanged value counts as no data. The loop either sleeps or, once
                // more than Timeout has passed since the last change, raises TimedOut. For
                // example, a 30 s Timeout with a 500 ms SleepTime allows roughly 60 idle polls.
                if (mostRecentFilename == null || mostRecentFilename == Current)
                {
                    if (DateTime.UtcNow.Subtract(lastReceived) > Timeout)
                    {
                        if (TimedOut != null)
                        {
                            TimedOut(this, new EventArgs());
                        }
                    }
                    else
                    {
                        // No sleep happens on the timeout branch. TimedOutCallback clears
                        // IsRunning, so the loop exits on its next check.
                        System.Threading.Thread.Sleep((int)SleepTime.TotalMilliseconds);
                    }
                }
                else
                {
                    // Each change restarts the timeout window.
                    lastReceived = DateTime.UtcNow;
                    Current = mostRecentFilename;
                    if (DataReceived != null)
                    {
                        DataReceived(this, new EventArgs());
                    }
                }
            }
            // End is fired after either stop path, so anyone waiting on it learns the reader has
            // finished.
            End.Fire();
        }

        #endregion
    }

}
