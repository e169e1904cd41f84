using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace MelmeTor
{
	/// <summary>
	/// Runs code under a Mode that says what becomes of its exceptions and on which thread it
	/// runs. Nothing here needs a UI framework: the UI modes run on the calling thread (the host
	/// calls the add-in on its UI thread), and the posted modes go to the calling thread's
	/// SynchronizationContext, or to the thread pool when it has none.
	/// </summary>
	public static class Execute
	{
		public enum Mode
		{
			// Logged and swallowed: the call returns default(T).
			NeverFailLogExceptions,
			LogExceptions,
			Log,
			Catch,

			// Swallowed without a trace.
			NeverFail,
			Silent,
			IgnoreExceptions,

			// Passed on to the caller unchanged.
			FailAlways,
			AlwaysThrow,

			// Logged; passed on to the caller too while a debugger is attached.
			FailInDebug,
			Debug,
			Diagnostics,

			// Run at once on the calling thread; exceptions are logged and swallowed.
			Sync,
			Synchronous,
			Auto,
			WaitUI,
			UiThread,
			MainThread,
			MainThreadSynchronous,

			// Posted to run later on the calling thread's context; exceptions are logged.
			Dispatched,
			Dispatcher,
			MainThreadAsync,

			// Run on a thread-pool thread; exceptions are logged.
			Async,
			FireAndForget,
			BACKGROUND_THEN_FOREGROUND,
		}

		/// <summary>
		/// Shows an error to the user; set by the UI while it is up. Without it errors are only
		/// logged.
		/// </summary>
		public static Action<Container, LocalizedText, LocalizedText, Exception> ShowErrorMessageFunc { get; set; }

		public static void Call(Action action)
		{
			Call(null, action, null, Mode.NeverFailLogExceptions);
		}

		public static void Call(Action action, Mode mode)
		{
			Call(null, action, null, mode);
		}

		/// <summary>
		/// An exception that the mode does not swallow silently goes to error instead of the log.
		/// </summary>
		public static void Call(Action action, Action<Exception> error, Mode mode)
		{
			Call(null, action, error, mode);
		}

		public static void Call(string title, Action action)
		{
			Call(title, action, null, Mode.NeverFailLogExceptions);
		}

		public static void Call(string title, Action action, Mode mode)
		{
			Call(title, action, null, mode);
		}

		public static T Call<T>(this Func<T> func)
		{
			return Call(null, func, Mode.NeverFailLogExceptions);
		}

		public static T Call<T>(Func<T> func, Mode mode)
		{
			return Call(null, func, mode);
		}

		public static T Call<T>(string title, Func<T> func)
		{
			return Call(title, func, Mode.NeverFailLogExceptions);
		}

		/// <summary>
		/// Returns default(T) when the function fails and the mode swallows the exception, and
		/// also for the posted and thread-pool modes, which do not wait for the result.
		/// </summary>
		public static T Call<T>(string title, Func<T> func, Mode mode)
		{
			T result = default(T);
			if (func != null)
				Call(title, () => { result = func(); }, null, mode);
			return result;
		}

		/// <summary>
		/// Runs action; an exception of exceptionType (or a subtype) is logged and swallowed,
		/// any other one reaches the caller.
		/// </summary>
		public static void On(Type exceptionType, Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex) when (exceptionType.IsInstanceOfType(ex))
			{
				Logging.Logger.LogException(ex);
			}
		}

		/// <summary>
		/// Runs action up to tries times. After a failure it sleeps, first sleepMillis, each
		/// further time factor times longer, and tries again; the last failure is thrown.
		/// </summary>
		public static void WithRetriesWithThreadSleep(int tries, int sleepMillis, int factor, Action action)
		{
			var sleep = sleepMillis;
			for (var attempt = 1; ; attempt++)
			{
				try
				{
					action();
					return;
				}
				catch (Exception)
				{
					if (attempt >= tries)
						throw;
				}
				Thread.Sleep(sleep);
				sleep *= factor;
			}
		}

		/// <summary>
		/// Logs the exception and shows title and message to the user through
		/// ShowErrorMessageFunc, when one is set.
		/// </summary>
		public static void OnExceptionUIErrorMessage(Container container, LocalizedText title, LocalizedText message, Exception ex)
		{
			Logging.Logger.LogException(ex);
			var show = ShowErrorMessageFunc;
			if (show != null)
				Call(() => show(container, title, message, ex), Mode.NeverFailLogExceptions);
		}

		static void Call(string title, Action action, Action<Exception> error, Mode mode)
		{
			if (action == null)
				return;

			Action run = () => Guarded(title, action, error, mode);
			switch (mode)
			{
				case Mode.Async:
				case Mode.FireAndForget:
				case Mode.BACKGROUND_THEN_FOREGROUND:
					ThreadPool.QueueUserWorkItem(_ => run());
					break;
				case Mode.Dispatched:
				case Mode.Dispatcher:
				case Mode.MainThreadAsync:
					var context = SynchronizationContext.Current;
					if (context != null)
						context.Post(_ => run(), null);
					else
						ThreadPool.QueueUserWorkItem(_ => run());
					break;
				default:
					run();
					break;
			}
		}

		static void Guarded(string title, Action action, Action<Exception> error, Mode mode)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				switch (mode)
				{
					case Mode.NeverFail:
					case Mode.Silent:
					case Mode.IgnoreExceptions:
						return;
					case Mode.FailAlways:
					case Mode.AlwaysThrow:
						throw;
				}

				if (error != null)
					error(ex);
				else
					LogException(title, ex);

				if ((mode == Mode.FailInDebug || mode == Mode.Debug || mode == Mode.Diagnostics) && Debugger.IsAttached)
					ExceptionDispatchInfo.Capture(ex).Throw();
			}
		}

		static void LogException(string title, Exception ex)
		{
			if (!string.IsNullOrEmpty(title))
				Logging.Logger.Debug("{0} failed", title);
			Logging.Logger.LogException(ex);
		}
	}
}
