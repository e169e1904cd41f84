/*
 * Reports unhandled exceptions from the AppDomain, from Windows Forms threads and, if a WPF
 * application exists, from its dispatcher. Init attaches the handlers and Exit detaches them. Each
 * report is logged; when KillProcess is set, the current process is then killed.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace MelmeTor.Application
{
	public class UnhandledErrorHandler : Component
	{
		public UnhandledErrorHandler(Container container, bool killProcess)
			: base(container)
		{
			KillProcess = killProcess;
		}

		public override void Init()
		{
			base.Init();
			AppDomain.CurrentDomain.UnhandledException += Logger_UncaughtThreadException;
			System.Windows.Forms.Application.ThreadException += Logger_ThreadException;
			if (System.Windows.Application.Current.IsNotNull())
			{
				System.Windows.Application.Current.DispatcherUnhandledException += Logger_DispatcherException; 
			}
		}

		public override void Exit()
		{
			base.Exit();
			AppDomain.CurrentDomain.UnhandledException -= Logger_UncaughtThreadException;
			System.Windows.Forms.Application.ThreadException -= Logger_ThreadException;
			if (System.Windows.Application.Current.IsNotNull())
			{
				System.Windows.Application.Current.DispatcherUnhandledException -= Logger_DispatcherException; 
			}
		}

		void Logger_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			ReportException(e.Exception, "MS ThreadException");
		}

		void Logger_UncaughtThreadException(object sender, UnhandledExceptionEventArgs e)
		{
			// ExceptionObject need not be an Exception; in that case null is reported.
			ReportException(e.ExceptionObject as Exception, "AppDomain ExceptionObject");
		}

		void Logger_DispatcherException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			// Marking the exception handled keeps the WPF application running whenever the process
			// is not to be killed.
			e.Handled = !KillProcess;
			ReportException(e.Exception, "Dispatcher Exception");
		}

		void ReportException(Exception e, string description)
		{
			// SingleThreaded is saved before logging and restored afterwards, so any change made
			// to it during logging does not last.
			WorkerThreadPool wtp = Container.ComponentByType<WorkerThreadPool>();
			var isSingleThreaded = wtp.SingleThreaded;

			Execute.Call(() =>
			             	{
			             		Logger.LogException(e, description);
			             	}, Execute.Mode.NeverFail);

			wtp.SingleThreaded = isSingleThreaded;

			// Kill ends the process at once, without further cleanup.
			if (KillProcess)
				System.Diagnostics.Process.GetCurrentProcess().Kill();
		}

		public bool KillProcess { get; private set; }
	}
}
