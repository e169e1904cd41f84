using System;
using System.Collections.Generic;
using System.Threading;

namespace MelmeTor.Threading
{
	/// <summary>
	/// The dispatcher used where no UI framework has set one: one background thread, started on
	/// first use, runs the callbacks one at a time in the order given. As with WpfDispatcher,
	/// exceptions of a callback are logged and do not reach the caller.
	/// </summary>
	public class DefaultDispatcher : IDispatcher
	{
		readonly Queue<Action> _queue = new Queue<Action>();
		Thread _thread;

		public bool IsCurrentThread
		{
			get { return Thread.CurrentThread == _thread; }
		}

		/// <summary>
		/// Called on the dispatcher thread itself the callback runs at once, so that it cannot
		/// wait for itself.
		/// </summary>
		public void Invoke(Action callback, string title)
		{
			if (IsCurrentThread)
			{
				Run(callback, title);
				return;
			}

			using (var done = new ManualResetEvent(false))
			{
				Enqueue(() =>
				{
					try
					{
						Run(callback, title);
					}
					finally
					{
						done.Set();
					}
				});
				done.WaitOne();
			}
		}

		public void BeginInvoke(Action callback, string title)
		{
			Enqueue(() => Run(callback, title));
		}

		void Enqueue(Action action)
		{
			lock (_queue)
			{
				_queue.Enqueue(action);
				if (_thread == null)
				{
					_thread = new Thread(Loop) { IsBackground = true, Name = "DefaultDispatcher" };
					_thread.Start();
				}
				Monitor.Pulse(_queue);
			}
		}

		void Loop()
		{
			while (true)
			{
				Action next;
				lock (_queue)
				{
					while (_queue.Count == 0)
						Monitor.Wait(_queue);
					next = _queue.Dequeue();
				}
				next();
			}
		}

		static void Run(Action callback, string title)
		{
			Execute.Call(title, callback, Execute.Mode.NeverFailLogExceptions);
		}
	}
}
