/*
 * Bundles optional before, run and after actions as an IWork; Abort is an empty virtual hook for
 * subclasses.
 */
using System;

namespace MelmeTor.Threading
{
	public class Work : IWork
	{
		public Work()
		{
		}

		public Work(Action before, Action run, Action after) : this()
		{
			Before = before;
			Run = run;
			After = after;
		}

		public Action Before { get; set; }
		public Action Run { get; set; }
		public Action After { get; set; }

		public virtual void Abort()
		{
		}
	}
}
