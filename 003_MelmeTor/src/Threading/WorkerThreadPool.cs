/*
 * Runs actions on .NET thread-pool threads and on a UI dispatcher, tracking each started work
 * until it finishes. StartWork wraps the work in a ServiceWork, adds it to a locked list and
 * queues its Do call; the work's Finished event removes it again. Abort asks every tracked work to
 * abort and stores a callback that ReleaseWork fires once the list empties. UiThread starts as a
 * DefaultDispatcher and can be replaced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;

namespace MelmeTor.Threading
{
	public class WorkerThreadPool : Component
	{
		public WorkerThreadPool(Container container) : base(container)
		{
			_works = new List<ServiceWork>();
			UiThread = new DefaultDispatcher();
		}

		#region Fields

		private bool _singleThreaded;
		private IDispatcher _uiThread;
		private Action _callbackAbort;

		private List<ServiceWork> _works;

		#endregion

		#region Properties

		public bool SingleThreaded
		{
			get { return _singleThreaded; }
			set { _singleThreaded = value; }
		}

		public IDispatcher UiThread
		{
			get { return _uiThread; }
			set { _uiThread = value; }
		}

		#endregion

		#region Public

		public void Abort(Action callback)
		{
			_callbackAbort = callback;
			ServiceWork[] works = null;
			lock (_works)
			{
				// The copy lets ReleaseWork change the list while the works are being aborted.
				works = _works.ToArray();
			}
			if ((works != null) && (works.Length > 0))
			{
				foreach (var w in works)
				{
					w.Abort();
				}
			}
			else if (callback != null)
			{
				// With nothing running, the callback fires at once instead of waiting for a
				// ReleaseWork that will not come.
				_callbackAbort = null;
				callback();
			}
		}

		public void RunInUiThread(Action action, Action<Exception> error, bool waitForCompletion, string title)
		{
			Action run = () => Execute.Call(action, error, Execute.Mode.FailInDebug);

			// When already on the UI thread the action runs inline, so waitForCompletion has no
			// effect there.
			if (UiThread.IsCurrentThread)
			{
				run();
				return;
			}

			if (waitForCompletion)
			{
				UiThread.Invoke(run, title);
				return;
			}

			UiThread.BeginInvoke(run, title);
		}

		public virtual void RunAsync(Action action, Action finished, Action<Exception> error, string title)
		{
			StartWork(() =>
			{
				Exception exception = null;
				var debug = this.Setting<ApplicationDebugSettings>();
				// With debug settings present and AsyncExceptionsOn false the exception is not
				// caught, so the UI-thread part below, finished included, does not run.
				if (debug == null || debug.AsyncExceptionsOn)
				{
					try
					{
						action();
					}
					catch (Exception ex)
					{
						exception = ex;
					}
				}
				else
				{
					action();
				}
				// Invoke blocks the pool thread until finished and error have run on the UI
				// thread; finished runs even when action threw.
				UiThread.Invoke(() =>
				{
					if (exception != null)
					{
						//log first as the exception could stop the application
						Logger.Error(exception, "RunAsync->Action");
					}
					Execute.Call(finished, Execute.Mode.LogExceptions);
					if (exception != null && error != null)
					{
						error(exception);
					}
				}, title);
			});
		}

		public void StartWork(Action action)
		{
			StartWork(new Work(null, action, null));
		}

		public void StartWork(Action action, Action finished)
		{
			StartWork(new Work(null, action, finished));
		}

		public void StartWork(Action pre, Action action, Action finished)
		{
			StartWork(new Work(pre, action, finished));
		}

		public void StartWork(IWork work)
		{
			var serviceWork = new ServiceWork(work, UiThread);
			serviceWork.Finished += ReleaseWork;
			lock (_works)
			{
				_works.Add(serviceWork);
			}

			Execute.Call(() => ThreadPool.QueueUserWorkItem(o => serviceWork.Do()), Execute.Mode.NeverFailLogExceptions);
		}

		private void ReleaseWork(IWork o)
		{
			var isEmpty = false;
			lock (_works)
			{
				_works.RemoveRangeRef(_works.Where(w => w == o).ToArray());
				isEmpty = _works.Count() == 0;
			}
			// _callbackAbort is cleared before it runs, so it fires once per Abort.
			var callbackAbort = _callbackAbort;
			if (isEmpty && callbackAbort != null)
			{
				_callbackAbort = null;
				callbackAbort();
			}
		}

		#endregion

		#region Exceptions

		[Conditional("DEBUG")]
        public static void AssertUiThread(Container container)
		{
		}

		#endregion
	}
}
