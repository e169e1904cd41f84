using System;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace MelmeTor.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Runs the task tree one step per turn of the screen thread; see
        /// Tasks.ProcessSlicedInUiThread.
        /// </summary>
        public static void ProcessSlicedInUiThread(this Tasks.TaskBase node, Container container, Action<Exception> onException)
        {
            Tasks.ProcessSlicedInUiThread(container, node, onException);
        }
    }
}
