using CalvaTia.Common.Runtime;

namespace CalvaTia.Common.Interfaces
{
	/// <summary>
	/// A component that owns a processing core, on whose worker its jobs run.
	/// </summary>
	public interface IProcessingCoreProvider
	{
		ProcessingCore Core { get; }
	}
}
