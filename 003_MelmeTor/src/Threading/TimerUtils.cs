using System;
using System.Windows.Forms;
using System.Windows.Input;

namespace MelmeTor.Threading
{
	/// <summary>
	/// These are Windows Forms timers, so ticks fire on the thread that created them. That thread
	/// needs a message loop.
	/// </summary>
	public static class TimerUtils
	{
		/// <summary>
		/// Call a command once with delay
		/// </summary>
		public static Timer Once(TimeSpan timeSpan, ICommand command)
		{
			// Execute is called with a null parameter. CanExecute is not checked.
			return Once(timeSpan, () => command.Execute(null));
		}

		/// <summary>
		/// Call an action once with delay
		/// </summary>
		public static Timer Once(TimeSpan timeSpan, Action action, Execute.Mode mode = Execute.Mode.FailInDebug)
		{
			var timer = CreateTimer(timeSpan);
			Action postAction = () =>
			{
				Execute.Call(action, mode);
			};
			timer.Tick += (s, args) =>
			{
				// The timer stops before the action runs, so a slow action cannot cause a second
				// tick.
				timer.Stop();
				postAction();
			};

			timer.Start();
			return timer;
		}

		/// <summary>
		/// Call an action repeatedly with delay
		/// </summary>
		public static Timer Repeat(TimeSpan timeSpan, Action action, bool start = true, Execute.Mode mode = Execute.Mode.FailInDebug)
		{
			var timer = CreateTimer(timeSpan);
			timer.Tick += (s, args) =>
			{
				Execute.Call(action, mode);
			};

			if (start)
				timer.Start();

			return timer;
		}

		private static Timer CreateTimer(TimeSpan timeSpan)
		{
			// Fractions of a millisecond are cut off. A zero interval or one that overflows int
			// makes the Interval setter throw.
			return new Timer() { Interval = (int)timeSpan.TotalMilliseconds };
		}
	}
}
