using System;

namespace MelmeTor.Threading
{
	/// <summary>
	/// Runs an IWork for the WorkerThreadPool: Before and After through the UI dispatcher, Run on
	/// the calling (worker) thread. Finished fires last in any case, with this ServiceWork.
	/// </summary>
	public class ServiceWork : IWork
	{
		public ServiceWork(IWork work, IDispatcher uiThread)
		{
			Work = work;
			UiThread = uiThread;
		}

		public IWork Work { get; private set; }
		public IDispatcher UiThread { get; private set; }

		public Action Before { get { return Work.Before; } }
		public Action Run { get { return Work.Run; } }
		public Action After { get { return Work.After; } }

		public event Action<IWork> Finished;

		/// <summary>
		/// An exception from Run is not caught here: it leaves the worker thread, and After is
		/// skipped.
		/// </summary>
		public void Do()
		{
			try
			{
				if (Before != null)
					UiThread.Invoke(Before, "ServiceWork.Before");
				if (Run != null)
					Run();
				if (After != null)
					UiThread.Invoke(After, "ServiceWork.After");
			}
			finally
			{
				var finished = Finished;
				if (finished != null)
					finished(this);
			}
		}

		public void Abort()
		{
			Work.Abort();
		}
	}
}
