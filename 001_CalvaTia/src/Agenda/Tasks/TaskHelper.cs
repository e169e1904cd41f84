using System;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Tasks
{
	public static class TaskHelper
	{
		/// <summary>
		/// Runs the agenda's task tree one step per turn of the screen thread; failures go to
		/// onException.
		/// </summary>
		public static void ProcessSlicedInUiThread(Container container, TaskBase tasks, Action<Exception> onException)
		{
			MelmeTor.Threading.Tasks.ProcessSlicedInUiThread(container, tasks, onException);
		}
	}
}
