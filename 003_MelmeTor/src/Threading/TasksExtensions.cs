using System;
using MelmeTor.Model;

namespace MelmeTor.Extensions
{
    public static class ContainerTasksExtensions
    {
        /// <summary>
        /// Runs the task tree in slices on the container's UI thread; onException gets what fails.
        /// </summary>
        public static void ProcessSlicedInUiThread(this Container container, Threading.Tasks.TaskBase node, Action<Exception> onException)
        {
            Threading.Tasks.ProcessSlicedInUiThread(container, node, onException);
        }
    }
}
