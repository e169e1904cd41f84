/*
 * Gives tasks their lifecycle: Prepare stores the context and sets one slice at index 0, Init
 * marks the task running, and Exit clears everything so the task can be prepared again.
 */
using System;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Runtime
{
    public class TaskBase : Base, ITask
    {
        public TaskBase(Container container)
            : base(container) { }

        public virtual void Prepare(object context)
        {
            // Context must be non-null; the message asks for a reference type because the context
            // is used to acquire a mutex.
            ThrowUtils.ThrowIfArgNull(context, "The context given to a task has to be a reference type as it is used to acquire a mutex. Please use a dummy instance for the given context.");

            Context = context;
            Count = 1;
            Index = 0;
        }

        public virtual void Init(object input)
        {
            // Init throws if it is called twice without Exit in between, or before Prepare has set
            // Context.
            ThrowUtils.ThrowIfTrue<InvalidOperationException>(IsInitialized, "Task needs to be released before running again");
            ThrowUtils.ThrowIfNull<InvalidOperationException>(Context, "Task needs to be prepared before running");

            IsInitialized = true;
        }

        public virtual void Exit()
        {
            ThrowUtils.ThrowIfNull<InvalidOperationException>(Context, "Task needs to be prepared before running");

            Count = 0;
            Index = 0;
            Output = null;
            Context = null;
            IsInitialized = false;
        }

        public virtual void ProcessSlice() { }


        public bool IsInitialized { get; set; }
        public object Context { get; set; }
        public object Output { get; protected set; }
        public int Count { get; set; }
        public int Index { get; set; }
    }
}
