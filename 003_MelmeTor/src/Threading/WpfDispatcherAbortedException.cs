/*
 * Exception whose message is the title of an aborted UI-thread operation.
 */
using System;

namespace MelmeTor.Threading
{
	public class WpfDispatcherAbortedException : Exception
	{
		public WpfDispatcherAbortedException(string title) : base(title)
		{
		}
	}
}
