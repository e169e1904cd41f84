using System;

namespace MelmeTor.Threading
{
	/// <summary>
	/// The thread that owns the user interface: Invoke runs a callback there and waits for it,
	/// BeginInvoke queues it and returns.
	/// </summary>
	public interface IDispatcher
	{
		void Invoke(Action callback, string title);
		void BeginInvoke(Action callback, string title);
		bool IsCurrentThread { get; }
	}
}
