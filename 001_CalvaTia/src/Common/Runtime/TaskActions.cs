/*
 * Runs a list of delegates as a sliced task, one action per slice, in the order they were added.
 * Tasks can be merged by appending another TaskActions' actions to this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Runtime
{
    public class TaskActions : TaskBase
    {
        private List<Action> _actions;
        private Action<Exception> _exceptionHandler;

        public TaskActions(Container container)
            : base(container)
        {
            _actions = new List<Action>();
        }

        public TaskActions(Container container, params Action[] actions)
            : this(container)
        {
            _actions.AddRange(actions);
        }

        public TaskActions(Container container, params ITask[] tasks)
            : this(container)
        {
            foreach (ITask task in tasks)
                Add(task);
        }

        public void SetExceptionHandler(Action<Exception> exceptionHandler)
        {
            _exceptionHandler = exceptionHandler;
        }

        public void Add(Action action)
        {
            _actions.Add(action);
        }

        public void AddRange(IEnumerable<Action> actions)
        {
            _actions.AddRange(actions);
        }

        /// <summary>
        /// The task must be a TaskActions, or the cast throws; its actions are appended after the
        /// current ones.
        /// </summary>
        public void Add(ITask task)
        {
            _actions.AddRange(((TaskActions)task)._actions);
        }

        public int ActionCount
        {
            get { return _actions.Count; }
        }

        public override void Prepare(object context)
        {
            base.Prepare(context);
            // Count is taken once here, so actions added after Prepare are not run until the task
            // is prepared again.
            Count = _actions.Count();
        }

        public override void ProcessSlice()
        {
            try
            {
                _actions.ElementAt(Index).Invoke();
            }
            catch (Exception ex)
            {
                // The handler sees the exception first; it is then rethrown, so the caller still
                // gets the failure and the remaining actions are not run by this slice.
                if (_exceptionHandler != null)
                    _exceptionHandler(ex);
                throw;
            }
        }
    }
}
