using MelmeTor.Application.Localization;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// Work that runs in slices on a worker (Prepare, Process until it returns false, Exit) or at
	/// once with RunSync.
	/// </summary>
	public interface IJob
	{
		string Name { get; }
		float Progress { get; }
		LocalizedText AbortionMessage { get; }
		void Prepare(object context);
		/// <summary>
		/// Runs one slice; returns true while more slices remain.
		/// </summary>
		bool Process();
		void Exit();
		void RunSync(object context);
	}
}
