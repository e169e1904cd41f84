using System;

namespace MelmeTor.Threading
{
	/// <summary>
	/// Background work in three steps: Before and After on the UI thread, Run on a worker thread.
	/// </summary>
	public interface IWork
	{
		Action Before { get; }
		Action Run { get; }
		Action After { get; }
		void Abort();
	}
}
