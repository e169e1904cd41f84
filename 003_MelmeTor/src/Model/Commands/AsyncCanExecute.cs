/*
 * Answers CanExecute for a command, either by calling CanExecuteFunc directly or, when
 * Asynchronous, from a cached result computed on the container's WorkerThreadPool. In asynchronous
 * mode the first query returns false and starts a background evaluation. When that evaluation
 * completes, Parent is notified that CanExecute changed, and later queries return the cached
 * result.
 */
using System;
using MelmeTor.Logging;
using MelmeTor.Threading;

namespace MelmeTor.Model.Commands
{
    public class AsyncCanExecute : Base
    {
        public AsyncCanExecute(Container container) : base(container) { }

        private CommandBase _parent;
        private Func<bool> _canExecuteFunc;
        private bool _async;

        private bool _isUpdating;
        private bool? _value;

        public CommandBase Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        public Func<bool> CanExecuteFunc
        {
            get { return _canExecuteFunc; }
            set { _canExecuteFunc = value; }
        }
        public bool Asynchronous
        {
            get { return _async; }
            set { _async = value; }
        }

        public bool CanExecute(object parameter)
        {
            if (Asynchronous)
            {
                // Once set, the cached result is returned on every later call, because this class
                // never clears it.
                if (Value != null)
                    return (bool)Value;

                // Update runs on every call made before a result is cached, since IsUpdating is
                // not checked here.
                Update();

                return false;
            }
            return CanExecuteFunc();
        }

        private bool IsUpdating
        {
            get { return _isUpdating; }
            set { _isUpdating = value; }
        }
        private bool? Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private void Update()
        {
            Container.ComponentByType<WorkerThreadPool>().RunAsync(
                () => { Value = CanExecuteFunc(); },
                () =>
                {
                    IsUpdating = false;
                    Parent.NotifyCanExecuteChanged(null);
                },
                ex => MelmeTor.Logging.Logger.LogException(ex),
                 "CommandCollection.CanExecute");
        }
    }
}
