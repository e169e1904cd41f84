using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Runtime
{
    public static class TaskRunExtensions
    {
        /// <summary>
        /// Runs the task to completion on the calling thread, as the only task of a job.
        /// </summary>
        public static void RunSync(this ITask task, object context)
        {
            new Job(task.GetType().Name, task).RunSync(context);
        }
    }
}
