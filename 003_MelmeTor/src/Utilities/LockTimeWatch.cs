using System;
using System.Diagnostics;

namespace MelmeTor.Utilities
{
	/// <summary>
	/// Runs an action at once and keeps how long it held the calling thread.
	/// </summary>
	public class LockTimeWatch
	{
		/// <summary>
		/// When the action throws, the exception passes on and no time is kept.
		/// </summary>
		public LockTimeWatch(Action action)
		{
			var watch = Stopwatch.StartNew();
			action();
			watch.Stop();
			LockTime = watch.Elapsed;
		}

		public TimeSpan? LockTime { get; private set; }
	}
}
