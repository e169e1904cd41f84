using System;
using System.Threading;
using System.Windows;

namespace MelmeTor.Threading
{
	/// <summary>
	/// Threading utils.
	/// </summary>
	public static class ThreadUtils
	{
		/// <summary>
		/// Runs the task tree in slices on the container's UI thread (see Tasks); the node must be
		/// a task (Tasks.TaskBase).
		/// </summary>
		public static void ProcessSlicedInUiThread(MelmeTor.Model.Container container, MelmeTor.Model.TreeNode node, Action<Exception> onException)
		{
			Tasks.ProcessSlicedInUiThread(container, (Tasks.TaskBase)node, onException);
		}

		/// <summary>
		/// Queues the action on the container's UI thread without waiting; error gets what fails.
		/// </summary>
		public static void RunInUiThread(MelmeTor.Model.Container container, Action action, Action<Exception> error)
		{
			container.ComponentByType<WorkerThreadPool>().RunInUiThread(action, error, false, action.Method.Name);
		}

		/// <summary>
		/// Thread.WaitAll workaround for STA threads that are common when calling WPF dialogs.
		/// Only use this when calling the function from a STA thread otherwise use Thread.WaitAll.
		/// </summary>
		/// <param name="handles">Wait handles' array.</param>
		/// <param name="timeoutMilliseconds">The timeout in milliseconds.</param>
		/// <returns>true if all events in handles were signaled, false if the timeout elapsed.</returns>
		public static bool WaitAll(WaitHandle[] handles, int timeoutMilliseconds)
		{
			// The message text is passed as a format string, so braces in it would break
			// string.Format.
			ThrowUtils.ThrowIfArgNull(handles, "waitHandels cannot be null");
			ThrowUtils.ThrowIfFalse<ArgumentException>(handles.Length != 0, "waitHandels array cannot be empty");

			var retValue = false;
			Action waitAll = () => { retValue = WaitHandle.WaitAll(handles, timeoutMilliseconds); };
			if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
			{
				// If the join times out before the worker finishes, retValue stays false.
				RunInMtaThread(waitAll, timeoutMilliseconds);
			}
			else
			{
				waitAll();
			}

			return retValue;
		}

		/// <summary>
		/// Executes the action in a MTA thread and waits for it to finish.
		/// </summary>
		public static Thread RunInMtaThread(Action action, int timeoutMilliseconds)
		{
			var thread = ToMtaThread(action);
			// The extra 10 ms lets the inner timed wait report its result before the join gives
			// up. A timeout of -1 (Infinite) makes the join wait without a bound.
			thread.Join(timeoutMilliseconds == Timeout.Infinite ? Timeout.Infinite : timeoutMilliseconds + 10); //+10 is extra time
			return thread;
		}

		/// <summary>
		/// Sets the action in a MTA thread.
		/// </summary>
		public static Thread ToMtaThread(Action action)
		{
			// The thread is foreground by default, so it can keep the process alive until the
			// action ends.
			var thread = new Thread(action.Invoke);
			thread.SetApartmentState(ApartmentState.MTA);
			thread.Start();
			return thread;
		}
	}
}
