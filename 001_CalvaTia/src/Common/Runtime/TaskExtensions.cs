/*
 * Wraps a task or a job in an Action that runs it synchronously with a null context.
 */
using System;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Runtime
{
    public static class TaskExtensions
    {
        public static Action ToAction(this ITask task)
        {
            return new Action(() => { task.RunSync(null); });
        }

        public static Action ToAction(this IJob job)
        {
            return new Action(() => { job.RunSync(null); });
        }
    }
}
