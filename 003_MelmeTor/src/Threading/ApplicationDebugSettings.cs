using MelmeTor.Model;

namespace MelmeTor.Threading
{
	/// <summary>
	/// Debugging switches of the application, kept as a component of the container.
	/// </summary>
	public class ApplicationDebugSettings : Component
	{
		public ApplicationDebugSettings(Container container) : base(container)
		{
			AsyncExceptionsOn = true;
		}

		/// <summary>
		/// When on (the default), an exception of work run by WorkerThreadPool.RunAsync is caught
		/// and handed to its error callback; when off it is left to end the process.
		/// </summary>
		public bool AsyncExceptionsOn { get; set; }
	}

	public static class ApplicationDebugSettingsExtensions
	{
		/// <summary>
		/// The settings component of type T in the component's container, or null.
		/// </summary>
		public static T Setting<T>(this Component component) where T : Component
		{
			return component.Container != null ? component.Container.ComponentByType<T>() : null;
		}
	}
}
