namespace MelmeTor.Threading
{
	using System;
	using System.Threading;

	/// <summary>
	/// One-way signal. Fire calls the listeners and sets a manual-reset event that is never reset,
	/// so threads that wait after the first Fire return at once. Waiters and listeners are told on
	/// every Fire.
	/// </summary>
	public class SyncPoint : IDisposable
	{
		#region Fields

		private int refreshCount;
		private EventHandler refreshHandler;
		private bool isDisposed;
		private ManualResetEvent EventOnNewData = new ManualResetEvent(false);
		private object lockObject = new object();

		#endregion

		#region Constructor
		
		public SyncPoint()
		{
		}

		#endregion

		#region Public Methods
		
		public void Fire()
		{
			// This code must be in a critical section (to protect refreshHandler)
			Delegate[] list = null;
			lock (lockObject)
			{
				// Once signaled, the sync point can never be un-sinaled
				refreshCount++;
			
				// Make a copy references to the Handler registered (if any) so that we can 
				// invoke them after we exit the critical section. There could be constant 
				// registration/un-registration and we don't want to complicate things by 
				// invoking the handlers in the critical section.
				if (refreshHandler != null) list = refreshHandler.GetInvocationList();
			}

			// If a delegate was registered, invoked them.
			if (list != null)
			{
				foreach (var h in list)
				{
					// Handlers run synchronously on the firing thread with null EventArgs. An
					// exception from one skips the remaining handlers and the event Set below.
					h.DynamicInvoke(new object[] { this, null });
				}
			}

			// Signal any thread waiting on the Event wait handle
			if (EventOnNewData != null) EventOnNewData.Set();
		}

		/// <summary>
		/// Fires only while refreshCount is still zero.
		/// </summary>
		public void FireOnce()
		{
			var fired = false;
			lock (lockObject)
			{
				fired = refreshCount == 0;
			}
			if (fired)
			{
				Fire();
			}
		}

		/// <summary>
		/// Returns null once the object has been disposed.
		/// </summary>
		public WaitHandle Event
		{
			get { return EventOnNewData; }
		}
		#endregion


		#region   'Manual' implementation of the event pattern --------
		// We could have used the 'event' keyword; I wrote it this way so that we can have
		// finer control over the implementation an thread-safe locking
		
		public event EventHandler Handler
		{
			add { lock (lockObject) refreshHandler += value; }
			remove { lock (lockObject) refreshHandler -= value; }
		}
		#endregion


		#region   'Manual' implementation using CompareExchange ----------------
		// This code is a version of the code above that is totally thread safe without using an exclusive lock
		// It is short and overall somewhat faster, but it is more difficult to understand. But it can have a 
		// good payoff in high performance scenarios.
		
		public event EventHandler handler
		{
			add
			{
				var newHandler = refreshHandler;
				EventHandler oldHandler;
				// Retries until no other thread replaced refreshHandler between the read and the
				// swap.
				do
				{
					oldHandler = newHandler;
					var result = (EventHandler)Delegate.Combine(oldHandler, value);
					newHandler = Interlocked.CompareExchange(ref refreshHandler, result, oldHandler);
				} while ((object)newHandler != (object)oldHandler);
			}

			remove
			{
				var newHandler = refreshHandler;
				EventHandler oldHandler;
				do
				{
					oldHandler = newHandler;
					var result = (EventHandler)Delegate.Remove(oldHandler, value);
					newHandler = Interlocked.CompareExchange(ref refreshHandler, result, oldHandler);
				} while ((object)newHandler != (object)oldHandler);
			}
		}
		
		#endregion


		#region IDisposable members
		~SyncPoint() { Dispose(false); }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (isDisposed) return;
			isDisposed = true;

			// On the finalizer path the wait handle is left to its own finalization.
			if (!disposing || EventOnNewData == null) return;

			EventOnNewData.Close();
			EventOnNewData = null;
		}
		#endregion
	}
}
