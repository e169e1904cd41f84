using System;
using System.Reflection;
using CalvaTia.Library.Interfaces;
using MelmeTor.Debugging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// A job of the library queues. Run calls RunCore, on the UI thread when RunCore carries
	/// [RunInUiThread], logs its duration when it carries [LogDuration], hands an exception to the
	/// ExceptionHandler (logged when unhandled) and raises AfterRun in every case. Children are
	/// sub jobs (see TransactionJob).
	/// </summary>
	public abstract class JobBase : TreeNode, IJob
	{
		protected JobBase(Container container) : base(container)
		{
			MustAlwaysRun = true;
		}

		/// <summary>
		/// False lets a queue drop the job while it is still pending (see UpdateLibraryJob).
		/// </summary>
		public bool MustAlwaysRun { get; set; }

		public IExceptionHandler ExceptionHandler { get; set; }

		/// <summary>
		/// The search (or other run) that the job belongs to.
		/// </summary>
		public Guid GroupId { get; set; }

		public event EventHandler AfterRun;

		public abstract void RunCore();

		public void Run()
		{
			try
			{
				var method = GetType().GetMethod(nameof(RunCore), BindingFlags.Public | BindingFlags.Instance);
				Action run = RunCore;
				if (LogDurationAttribute.IsDefinedOn(method))
				{
					var inner = run;
					run = () => Stopwatch.CallAndLogDuration(inner, ToString(), true);
				}
				if (method.IsDefined(typeof(RunInUiThread), true))
				{
					Exception error = null;
					Container.ComponentByType<WorkerThreadPool>().RunInUiThread(run, ex => error = ex, true, ToString());
					if (error != null)
						throw error;
				}
				else
					run();
			}
			catch (Exception ex)
			{
				if (ExceptionHandler == null || !ExceptionHandler.Handle(ex))
					Logger.LogException(ex, ToString());
			}
			finally
			{
				AfterRun?.Invoke(this, EventArgs.Empty);
			}
		}

		public override string ToString()
		{
			return GetType().Name;
		}
	}
}
