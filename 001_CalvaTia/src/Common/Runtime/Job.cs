/*
 * Runs an ordered list of tasks as one job, either spread over repeated Process calls that each
 * stop after a time slice, or all at once through RunSync. Prepare resets state and prepares every
 * task, Process advances until it returns false, and Exit releases the tasks and clears state.
 * When one task finishes, its Output is passed to the next task's Init, so results flow down the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using CalvaTia.Common.Interfaces;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Runtime
{
    public class Job : IJob
    {
        private List<ITask> m_tasks = new List<ITask>();
        /// <summary>
        /// Returns true when it has handled the exception. Process then returns false, and RunSync
        /// exits without rethrowing.
        /// </summary>
        private Func<Exception, bool> m_exceptionHandler = null;
        private bool m_runSliced = false;
        private string m_name = null;
        private LocalizedText m_abortMessage = null;
        private ITask m_current = null;

        public Job(string name)
        {
            // Jobs are time-sliced unless RunSliced is later set to false.
            RunSliced = true;
            Name = name;
        }

        public Job(string name, params ITask[] tasks)
            : this(name)
        {
            m_tasks.AddRange(tasks);
        }

        public bool Contains(ITask task)
        {
            return m_tasks.Contains(task);
        }

        public void Add(ITask task)
        {
            m_tasks.Add(task);
        }

        public void Remove(ITask task)
        {
            m_tasks.Remove(task);
        }

        public void AddRange(IEnumerable<ITask> tasks)
        {
            m_tasks.AddRange(tasks);
        }

        #region IJob implementation

        public IEnumerable<ITask> Tasks { get { return m_tasks; } }

        public Func<Exception, bool> ExceptionHandler { get { return m_exceptionHandler; } set { m_exceptionHandler = value; } }

        public void Prepare(object context)
        {
            // Clearing Current makes the next Process call start again at the first task, which is
            // then initialised with null input.
            Current = null;
            Context = context;
            AbortionMessage = null;
            foreach (var t in Tasks)
            {
                t.Prepare(context);
            }
        }

        public bool Process()
        {
            if (MelmeTor.Utils.IsNull(Current))
            {
                // Process needs at least one task, because First throws on an empty list.
                Current = Tasks.First();
            }
            bool morework = true;
            var t1 = DateTime.UtcNow;
            // Unsliced jobs loop until all work is done. Sliced jobs stop starting new steps once
            // TIMESLICE ms have passed since this call began, and they return true so they are
            // called again.
            while (morework && (!RunSliced
                || ((DateTime.UtcNow - t1) < new TimeSpan(0, 0, 0, 0, Constants.TIMESLICE))))
            {
                try
                {
                    var runner = new TaskRunner(t1, RunSliced);
                    morework = runner.ProcessSlices(Current);
                }
                catch (Exception e)
                {
                    if (ExceptionHandler != null && ExceptionHandler(e))
                    {
                        return false;
                    }
                    throw;
                }
                if (!morework)
                {
                    if (hasNext())
                    {
                        Current = Next();
                        // A TaskBreak becomes Current but ends this call, so Process returns true
                        // and the break runs on the next call. With tasks A, TaskBreak, B,
                        // finishing A pauses the job before the break.
                        morework = MelmeTor.Utils.IsNotNull(Current) && !(Current is TaskBreak);
                    }
                    else
                    {
                        // Clearing Current after the last task makes Process return false, which
                        // marks the job as done.
                        Current = null;
                    }
                }
            }
            return MelmeTor.Utils.IsNotNull(Current);

        }

        public void Exit()
        {
            foreach (var t in Tasks)
            {
                t.Exit();
            }
            Context = null;
            Current = null;
            AbortionMessage = null;
        }

        public bool RunSliced { get { return m_runSliced; } set { m_runSliced = value; } }

        public float Progress
        {
            get { 
                var p = Tasks.Sum(a => a.Index);
                var c = Tasks.Sum(a => a.Count);

                // Gives the summed Index as a percentage of the summed Count, rounded. Two tasks
                // at 3 of 4 and 1 of 4 give 4/8 = 50, and a total Count of zero gives 0.
                return c == 0 ? 0 : (float)Math.Round(((float)p / (float)c) * 100);
            }
        }

        public string Name { get { return m_name; } private set { m_name = value; } }

        public LocalizedText AbortionMessage { get { return m_abortMessage; } protected set { m_abortMessage = value; } }

        #endregion

        bool hasNext() 
        {
            return (this.Tasks.IndexOfRef(Current)+1) < this.Tasks.Count();
        }
 
        ITask Next() 
        {
            return this.Tasks.ElementAt(this.Tasks.IndexOfRef(Current)+1);
        }

        ITask Current
        {
            get { return m_current; }
            set {
                // Acts only on a real change, so assigning the same task again does not re-Init
                // it. The outgoing task's Output, or null if there was none, becomes the incoming
                // task's Init input.
                if(m_current != value){
                    Object lastOutput = null;
                    if(m_current != null){
                        lastOutput = m_current.Output;
                    }
                    m_current = value;
                    if(m_current != null){
                        m_current.Init(lastOutput);
                    }
                }
            }
        }

        Object Context { get; set; }

        public void RunSync(object context)
        {
            // Runs every task to completion in list order without slicing, and chains outputs
            // itself rather than through Current. A handled exception skips the remaining tasks.
            // Exit runs on success, on a handled failure, and before an unhandled failure is
            // rethrown.
            var lastOutput = (Object)null;
            Prepare(context);
            try {
                foreach (var t in Tasks)
                {
                    t.Init(lastOutput);
                    var runner = new TaskRunner(false);
                    runner.ProcessSlices(t);
                    lastOutput = t.Output;
                }
            } catch (Exception e) {
                if(ExceptionHandler == null || !ExceptionHandler(e)){
                    Exit();
                    throw;
                }
            }
            Exit();
        }


    }
}
