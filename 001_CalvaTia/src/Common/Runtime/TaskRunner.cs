/*
 * Runs the slices of a task until all are done or, in sliced mode, until a time window runs out,
 * and returns true while slices remain.
 */
using System;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Runtime
{
    public class TaskRunner
    {
        private bool _runSliced;
        private TimeSpan _timeSlice;
        private DateTime _lastSlice;

        public TaskRunner(bool runSliced)
            : this(DateTime.UtcNow, runSliced) { }

        public TaskRunner(DateTime startTime, bool runSliced)
        {
            _lastSlice = startTime;
            _timeSlice = new TimeSpan(0, 0, 0, 0, Constants.TIMESLICE);
            _runSliced = runSliced;
        }

        public bool ProcessSlices(ITask task)
        {
            bool forceRun = true;
            // In sliced mode the first slice always runs. Further slices run only while less than
            // Constants.TIMESLICE milliseconds have passed since _lastSlice, which is set only in
            // the constructor.
            while (task.Index < task.Count && (!_runSliced || forceRun || ((DateTime.UtcNow - _lastSlice) < _timeSlice)))
            {
                task.ProcessSlice();
                task.Index++;
                forceRun = false;
            }
            return task.Index < task.Count;
        }
    }
}
