using CalvaTia.Library.Interfaces;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// Queue of library jobs. After Init the jobs run on that many worker threads; before it,
	/// enqueueing runs the pending jobs at once, in order, on the calling thread.
	/// </summary>
	public class JobQueue : ActionQueue<IJob>
	{
		public JobQueue(Container container, string name) : base(container, name)
		{
			ActionFunc = job => job.Run();
		}

		public bool IsStarted { get; private set; }

		public void Init(int numParallel)
		{
			IsStarted = true;
			RunAsynchronous(numParallel);
		}

		public new void Enqueue(IJob job)
		{
			base.Enqueue(job);
			RunIfNotStarted();
		}

		public new void EnqueueFirst(IJob job)
		{
			base.EnqueueFirst(job);
			RunIfNotStarted();
		}

		public new void EnqueueRange(System.Collections.Generic.IEnumerable<IJob> jobs)
		{
			base.EnqueueRange(jobs);
			RunIfNotStarted();
		}

		private bool isDraining;

		/// <summary>
		/// Jobs that a running job enqueues are run by the same drain, after the jobs queued
		/// before them.
		/// </summary>
		private void RunIfNotStarted()
		{
			if (IsStarted || isDraining)
				return;
			isDraining = true;
			try
			{
				RunPending();
			}
			finally
			{
				isDraining = false;
			}
		}
	}
}
