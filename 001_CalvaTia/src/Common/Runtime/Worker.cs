/*
 * Runs jobs one at a time from a Windows Forms timer; each tick calls the current job's Process
 * once and publishes its progress. Start begins a job at once when idle and queues it otherwise.
 * When a job ends, Stop either prepares the next queued job or, once the queue is empty, stops the
 * timer and raises Finished or Aborted. Exceptions end the job and are logged, and they reach
 * ExceptionOccured unless their exact type is allowed.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Application.Analytics;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;
using MelmeTor.Model;
using Timer = System.Windows.Forms.Timer;

namespace CalvaTia.Common.Runtime
{
    public class Worker : ModelBase
    {
        public Worker(Container container)
            : base(container)
        {
            RunSliced = true;
            IsActive = new DocObj<Boolean>(container);
            Progress = new DocObj<float>(container);
            Status = new DocObj<LocalizedText>(container, LocalizedText.Empty);
            JobQueue = new Queue<JobEntry>();
            ExceptionsAllowed = new List<Type>();
            // These types are matched by exact type in OnTimerTick, so a subclass of an allowed
            // type is still reported.
            ExceptionsAllowed.Add(typeof(Models.TextRangeAccessError));
        }

        public Queue<JobEntry> JobQueue { get; set; }

        private JobEntry _current;

        /// <summary>
        /// Setting Current exits the old job, prepares the new one with its own context, shows its
        /// title and resets Progress to 0. Setting null only exits the old job and clears the
        /// status.
        /// </summary>
        public JobEntry Current
        {
            get { return _current; }
            set
            {
                if (Utils.IsNotNull(_current))
                    _current.Job.Exit();

                _current = value;

                if (Utils.IsNotNull(_current))
                    _current.Job.Prepare(_current.Context);

                Status.Value = Utils.IsNotNull(_current) ? _current.Title : LocalizedText.Empty;
                Progress.Value = 0;
            }
        }

        public class JobEntry
        {
            public IJob Job { get; set; }
            public object Context { get; set; }
            public LocalizedText Title { get; set; }
        }

        public event EventHandler<ExceptionArgs> ExceptionOccured;
        public event EventHandler Finished;
        public event EventHandler<LocalizedTextArgs> Aborted;

        public void Start(IJob job, object context, LocalizedText title)
        {
            var new_entry = new JobEntry { Job = job, Context = context, Title = title };

            // A null Timer marks the worker as idle. The job is prepared through Current before
            // the first tick, and that tick runs right away rather than after one interval.
            if (Utils.IsNull(Timer))
            {
                Current = new_entry;

                Timer = new Timer();
                Timer.Tick += OnTimerTick;
                Timer.Interval = Constants.INTERVAL;
                Timer.Start();
                IsActive.Value = true;
                OnTimerTick(Timer, null);
            }
            else
            {
                JobQueue.Enqueue(new_entry);
            }
        }

        public void Stop()
        {
            // This is read before the next line sets Current to null. Only the last job's message
            // decides between Aborted and Finished.
            var abortionMessage = Current.Job.AbortionMessage;

            Current = null;

            if (Utils.IsNotNull(Timer))
            {
                // While jobs are still queued the timer keeps running and the next job is
                // prepared; events are raised only once the queue is empty.
                if (JobQueue.Count == 0)
                {
                    IsActive.Value = false;
                    Timer.Stop();
                    Timer.Dispose();
                    Timer = null;

                    if (Utils.IsNotNull(abortionMessage) && Aborted != null)
                        Aborted(this, new LocalizedTextArgs(abortionMessage));
                    else if (Finished != null)
                        Finished(this, null);
                }
                else
                    Current = JobQueue.Dequeue();
            }
        }

        public DocObj<Boolean> IsActive { get; set; }

        public void OnTimerTick(object sender, EventArgs args)
        {
            try
            {
                ThrowUtils.ThrowIfNull<InvalidOperationException>(Current, "Current is null.");
                ThrowUtils.ThrowIfNull<InvalidOperationException>(Current.Job, "Current Job is null.");
                Progress.Value = Current.Job.Progress;
                var do_again = false;
                // Process runs inside a crash-detection section named after the job. A true result
                // keeps the job for the next tick; false ends it at 100 percent.
                using (Container.ComponentByType<CrashDetection>().CreateSection("Processing job " + Current.Job.Name))
                    do_again = Current.Job.Process();
                if (do_again)
                {
                    Progress.Value = Current.Job.Progress;
                }
                else
                {
                    Progress.Value = 100;
                    Stop();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                try
                {
                    // Stop has its own try because it can throw as well, for example when Current
                    // is null, since it reads Current.Job first.
                    Stop();
                }
                catch (Exception ex2)
                {
                    Logger.LogException(ex2);
                }
                if (ExceptionOccured != null && !ExceptionsAllowed.Contains(ex.GetType()))
                    ExceptionOccured(this, new ExceptionArgs(ex));
            }
        }

        protected Timer Timer { get; set; }

        public DocObj<LocalizedText> Status { get; set; }
        public DocObj<float> Progress { get; set; }
        public bool RunSliced { get; set; }
        public List<Type> ExceptionsAllowed { get; set; }
    }
}
