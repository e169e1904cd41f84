/*
 * Debounces a stream of items: producers call Enqueue, while a consumer in DequeueLast blocks
 * until something arrives, then waits until no new item has been added for DelayInMilliSecs and
 * returns only the newest item, discarding earlier ones. Setting Abort wakes a blocked consumer
 * and cuts the wait short.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MelmeTor.Threading
{
	public class DelayedThreadQueue<T> : IDelayedThreadQueue<T>, IDisposable
		where T : class
	{

		#region Constructor
		public DelayedThreadQueue()
		{
			DelayInMilliSecs = 250;
		}
		#endregion


		#region Methods
		#region Public Methods
		
		public void Enqueue(T obj)
		{
			lock (handlerqueue)
			{
				lastAdded = DateTime.Now;
				handlerqueue.Enqueue(obj);
				handlerevent.Set();
			}
		}
		
		public T DequeueLast()
		{
			handlerevent.WaitOne();

			// Polls every 50 ms; with the 250 ms default, items added at 0, 100 and 200 ms yield
			// one return shortly after 450 ms.
			while ((DateTime.Now - GetLastAdded()).TotalMilliseconds < DelayInMilliSecs && !Abort)
			{
				Thread.Sleep(50);
			}

			T obj = null;
			lock (handlerqueue)
			{
				// Drains everything so only the last item is returned; obj stays null if the queue
				// is empty.
				while (handlerqueue.Count > 0)
				{
					obj = handlerqueue.Dequeue();
				}
				// After an abort the event is left set, so later calls return without blocking.
				if (!Abort)
					handlerevent.Reset();
			}
			return obj;
		}
		#endregion
		#endregion


		#region Properties
		public int Count
		{
			get
			{
				lock (handlerqueue)
				{
					return handlerqueue.Count;
				}
			}
		}
		
		public int DelayInMilliSecs
		{
			get { return delayInMilliSecs; }
			set { delayInMilliSecs = value; }
		}
		
		private DateTime GetLastAdded()
		{
			lock (handlerqueue)
			{
				return lastAdded;
			}
		}
		
		public bool Abort
		{
			get { return abort; }
			set
			{
				abort = value;
				// Wakes a consumer blocked in DequeueLast.
				if (value)
					handlerevent.Set();
			}
		}
		
		#endregion


		#region Fields
		private int delayInMilliSecs;
		private bool abort;
		private bool isDisposed;
		private DateTime lastAdded;

		private readonly AutoResetEvent handlerevent = new AutoResetEvent(false);
		private readonly Queue<T> handlerqueue = new Queue<T>();
		#endregion


		#region Q IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!isDisposed)
			{
				isDisposed = true;
				if (disposing)
				{
					handlerevent.Close();
				}
			}
		}
		#endregion
	}
}
