/*
 * Adapts a WPF Dispatcher to IDispatcher, wrapping every callback with WrapInTryCatch; the title
 * is only used when a queued operation is aborted.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using MelmeTor.Extensions;
using MelmeTor.Logging;


namespace MelmeTor.Threading
{
	public class WpfDispatcher : IDispatcher
	{
		public WpfDispatcher(Dispatcher dispatcher)
		{
			WorkDispatcher = dispatcher;
		}

		#region Implementation of IDispatcher

		public void Invoke(Action callback, string title)
		{
			WorkDispatcher.Invoke(callback.WrapInTryCatch());
		}

		public void BeginInvoke(Action callback, string title)
		{
			var operation = WorkDispatcher.BeginInvoke(callback.WrapInTryCatch());
			// An operation aborted before it ran is logged, then the handler throws
			// WpfDispatcherAbortedException carrying the title.
			operation.Aborted += (s, e) =>
			{
				Logger.Info("UI Thread operation was aborted before it could process. " + title);
				throw new WpfDispatcherAbortedException(title);
			};
		}

		#endregion

		#region Properties

		public Dispatcher WorkDispatcher { get; set; }


		public bool IsCurrentThread
		{
			get { return Thread.CurrentThread == WorkDispatcher.Thread; }
		}

		#endregion
	}
}
