using System;

namespace CalvaTia.Library.Interfaces
{
	/// <summary>
	/// A runnable job with an AfterRun event and a MustAlwaysRun flag.
	/// </summary>
	public interface IJob
	{
		bool MustAlwaysRun { get; }
		void Run();
		event EventHandler AfterRun;
	}
}
