/*
 * Runs a caller-supplied action over queued items of type T, either on background worker threads
 * or on the calling thread. The enqueue methods wrap each item with the current ActionFunc in a
 * QueueEntry, insert it into the list under a lock and signal an auto-reset event. Each worker in
 * RunBlocked waits on that event or the abort event, then drains entries one at a time through
 * RunQueueEntries. Three counters track enqueued, dequeued and in-progress work, and their change
 * notifications re-derive IsActive and, once idle, may zero them. Abort or Dispose sets the abort
 * event and waits briefly for the workers to end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;

namespace MelmeTor.Threading
{
	public class ActionQueue<T> : ModelBase, IActionQueue<T>, IDisposable, IWork
		where T : class
	{
		public ActionQueue(Container container, string name)
			: base(container)
		{
			ThreadList = new List<ActionQueueThread>();

			Name = name;
			Run = null;

			AutoResetCounters = true;

			IsActive = new DocObj<bool>(container);
			ActionsEnqueued = new AtomicCounter(container);
			ActionsEnqueued.PropertyChanged += ActionsEnqueued_PropertyChanged;
			ActionsDequeued = new AtomicCounter(container);
			ActionsDequeued.PropertyChanged += ActionsDequeued_PropertyChanged;
			ActionsInProgress = new AtomicCounter(container);
			ActionsInProgress.PropertyChanged += ActionsInProgress_PropertyChanged;

			Queue = new List<QueueEntry>();
			WorkItemAddedHandle = new AutoResetEvent(false);
			AbortHandle = new ManualResetEvent(false);
		}

		#region Properties

		public DocObj<bool> IsActive { get; set; }
		public AtomicCounter ActionsEnqueued { get; set; }
		public AtomicCounter ActionsDequeued { get; set; }
		public AtomicCounter ActionsInProgress { get; set; }
		public bool AutoResetCounters { get; set; }
		public string Name { get; set; }
		public Action Before { get; set; }
		public Action Run { get; set; }
		public Action After { get; set; }
		/// <summary>
		/// Optional filter called for each dequeued entry with a snapshot of the items still
		/// waiting plus the entry's own item; returning false drops the entry without running it.
		/// </summary>
		public Func<T[], T, bool> PredicateFunc { get; set; }
		/// <summary>
		/// Captured into each QueueEntry at enqueue time, so changing it later affects only items
		/// enqueued afterwards.
		/// </summary>
		public Action<T> ActionFunc { get; set; }
		/// <summary>
		/// When positive, the worker sleeps this long before handling each dequeued entry.
		/// </summary>
		public int DelayInMillis { get; set; }

		#region Private properties

		private bool IsDisposed { get; set; }
		private List<QueueEntry> Queue { get; set; }
		/// <summary>
		/// Auto-reset, so repeated Sets before a wait collapse into one signal; the drain loop in
		/// RunQueueEntries is what empties the queue, not one wake per item.
		/// </summary>
		private AutoResetEvent WorkItemAddedHandle { get; set; }
		/// <summary>
		/// Manual-reset, so once set it stays signaled and every worker sees it.
		/// </summary>
		private ManualResetEvent AbortHandle { get; set; }
		private List<ActionQueueThread> ThreadList { get; set; }

		#endregion
		#endregion

		#region Queue functions

		public bool Contains(Func<T, bool> predicate)
		{
			lock (GetQueue())
			{
				return GetQueue().Any(a => predicate(a.GetItem()));
			}
		}

		public void Enqueue(T item)
		{
			Enqueue(new QueueEntry(item, ActionFunc));
		}

		public void EnqueueRange(IEnumerable<T> items)
		{
			EnqueueBulk(items.Select(a => new QueueEntry(a, ActionFunc)), false);
		}

		private void Enqueue(QueueEntry a)
		{
			EnqueueBulk(a.ToScalarEnumerable(), false);
		}

		public void EnqueueFirst(T item)
		{
			EnqueueFirst(new QueueEntry(item, ActionFunc));
		}

		public void EnqueueRangeFirst(IEnumerable<T> items)
		{
			EnqueueBulk(items.Select(a => new QueueEntry(a, ActionFunc)), true);
		}

		private void EnqueueFirst(QueueEntry a)
		{
			EnqueueBulk(a.ToScalarEnumerable(), true);
		}

		private void EnqueueBulk(IEnumerable<QueueEntry> a, bool toBeginning)
		{
			lock (GetQueue())
			{
				// The list object itself is the lock for every queue operation; items go in as one
				// block, keeping their given order, e.g. queue [A,B] with [X,Y] at the front
				// becomes [X,Y,A,B].
				if (toBeginning)
					GetQueue().InsertRange(0, a);
				else
					GetQueue().InsertRange(GetQueue().Count, a);

				ActionsEnqueued.Add(a.Count());
			}

			// Signals after releasing the lock, once per entry, so waiting workers find the items
			// already in place.
			foreach (var a2 in a)
			{
				GetEventHandle().Set();
			}
		}

		public void Clear()
		{
			lock (GetQueue())
			{
				if (GetQueue().Count > 0)
				{
					GetQueue().Clear();
					// Runs while still holding the lock; Count inside it re-enters the same
					// Monitor, which is allowed.
					CheckItemsInQueue();
				}
			}
		}

		public void RemoveAll(Func<T, bool> selector)
		{
			lock (GetQueue())
			{
				GetQueue().RemoveAll(a => selector(a.GetItem()));
			}
		}

		public int Count
		{
			get
			{
				lock (GetQueue())
				{
					return GetQueue().Count;
				}
			}
		}

		#endregion

		public virtual IEnumerable<ActionQueueThread> RunAsynchronous(int numParallel = 1)
		{
			Logger.Debug("ActionQueue.Starting", Name);
			// numParallel 0 creates no threads; the threads are also kept in ThreadList so Abort
			// can wait for them.
			var threads = Enumerable.Range(0, numParallel).Select(a => CreateWorkerThread()).ToArray();
			ThreadList.AddRange(threads);
			foreach (var thread in threads)
			{
				thread.Thread.Start();
			}
			return threads;
		}

		private ActionQueueThread CreateWorkerThread()
		{
			return new ActionQueueThread(RunBlocked);
		}

		public void RunBlocked()
		{
			var loop = true;
			while (loop)
			{
				// WaitAny returns the lowest signaled index, so pending work (0) wins over abort
				// (1); because the work event auto-resets, the next pass then sees the abort and
				// exits.
				if (WaitHandle.WaitAny(new WaitHandle[] { GetEventHandle(), GetAbortHandle() }) == 0)
					RunQueueEntries();
				else
					loop = false;
			}
		}

		public void Abort()
		{
			Logger.Debug("ActionQueue.Ending", Name);
			GetAbortHandle().Set();

			if (ThreadList.Any())
			{
				// Waits up to 1000 ms for the workers' Ended events; on timeout it only logs and
				// returns.
				if (!ThreadUtils.WaitAll(ThreadList.Select(a => a.Ended.Event).ToArray(), 1000))
				{
					Logger.Debug("ActionQueue.EndingNoFeedback", Name);
				}
			}
		}

		private void RunQueueEntries()
		{
			QueueEntry item = null;
			// Keeps draining until GetDequeue returns null, so one signal can handle a whole burst
			// of entries.
			while ((item = GetDequeue()) != null)
			{
				if (DelayInMillis > 0)
					Thread.Sleep(DelayInMillis);

				// GetItems is taken after this entry was removed, so it lists only entries still
				// waiting.
				if (PredicateFunc == null || PredicateFunc(GetItems(), item.GetItem()))
				{
					using (DocFactory.CreateTransaction(ActionsInProgress))
					{
						item.Run();
					}
				}
			}
		}

		/// <summary>
		/// Runs the queued entries now on the calling thread, for a queue without worker threads.
		/// </summary>
		public void RunPending()
		{
			RunQueueEntries();
			CheckItemsInQueue();
		}

		private QueueEntry GetDequeue()
		{
			QueueEntry action = null;
			lock (GetQueue())
			{
				if (GetQueue().Count > 0)
				{
					// Each removal is counted in ActionsDequeued inside the same lock; null is
					// returned on an empty list to end the drain loop.
					action = GetQueue().Dequeue();
					ActionsDequeued.Inc();
				}
			}
			return action;
		}

		private void CheckItemsInQueue()
		{
			// Active while anything is queued or running, e.g. Count 0 with ActionsInProgress 1
			// keeps it true.
			IsActive.Value = (Count > 0 || ActionsInProgress.Value > 0);

			// Counters are zeroed only on going idle, so the next burst counts from zero.
			if (!IsActive.Value && AutoResetCounters)
			{
				ActionsEnqueued.Zerorize();
				ActionsDequeued.Zerorize();
				ActionsInProgress.Zerorize();
			}
		}

		private T[] GetItems()
		{
			lock (GetQueue())
			{
				// Copies under the lock so the predicate can read it without holding the lock.
				return GetQueue().Select(a => a.GetItem()).ToArray();
			}
		}

		#region Q IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				// Marked first so a second Dispose call does nothing.
				IsDisposed = true;
				if (disposing)
				{
					// Abort comes before closing the handles so workers blocked in WaitAny are
					// released first.
					Abort();

					GetEventHandle().Close();
					GetAbortHandle().Close();
				}
			}
		}
		#endregion

		#region Getters/Setters

		private List<QueueEntry> GetQueue()
		{
			return Queue;
		}

		private void SetQueue(List<QueueEntry> a)
		{
			Queue = a;
		}

		private AutoResetEvent GetEventHandle()
		{
			return WorkItemAddedHandle;
		}
		
		private void SetEventHandle(AutoResetEvent a)
		{
			WorkItemAddedHandle = a;
		}

		private ManualResetEvent GetAbortHandle()
		{
			return AbortHandle;
		}
		
		private void SetAbortHandle(ManualResetEvent a)
		{
			AbortHandle = a;
		}

		private void ActionsEnqueued_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			CheckItemsInQueue();
		}

		private void ActionsDequeued_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			CheckItemsInQueue();
		}

		private void ActionsInProgress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			CheckItemsInQueue();
		}
		#endregion

		#region ----Class ActionQueue.ActionQueueThread--------
		
		public class ActionQueueThread : IDisposable
		{

			#region Constructor
			/// <summary>
			/// The thread is only created here; RunAsynchronous starts it.
			/// </summary>
			public ActionQueueThread(Action actionFunc)
			{
				RunBlockedFunc = actionFunc;

				Started = new SyncPoint();
				Ended = new SyncPoint();

				Thread = new Thread(RunBlocked);
				// Background, so it does not keep the process alive.
				Thread.IsBackground = true;
				Thread.SetApartmentState(ApartmentState.MTA);

				Thread.ForceCurrentCultureUS();
			}
			#endregion


			#region Properties
			public Action RunBlockedFunc { get; set; }
			public Thread Thread { get; set; }

			public SyncPoint Started { get; set; }
			public SyncPoint Ended { get; set; }

			private bool IsDisposed { get; set; }
			#endregion


			#region Methods
			#region Public Methods

			public void RunBlocked()
			{
				// Started fires before and Ended after the blocking loop returns; Abort waits on
				// Ended.
				Started.Fire();
				RunBlockedFunc();
				Ended.Fire();
			}
			#endregion


			#region IDisposable Members

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			protected virtual void Dispose(bool disposing)
			{
				if (!IsDisposed)
				{
					IsDisposed = true;
					if (disposing)
					{
						Started.Dispose();
						Ended.Dispose();
					}
				}
			}
			#endregion
			#endregion
		}
		#endregion

		#region ----Class ActionQueue.QueueEntry--------
		private sealed class QueueEntry
		{
			private T item;
			private Action<T> action;

			#region Constructor
			public QueueEntry(T item, Action<T> a)
			{
				SetItem(item);
				SetAction(a);
			}
			#endregion


			#region Properties
			public T GetItem()
			{
				return item;
			}
			
			public void SetItem(T p)
			{
				item = p;
			}
			
			public Action<T> GetAction()
			{
				return action;
			}
			
			public void SetAction(Action<T> p)
			{
				action = p;
			}
			#endregion


			#region Methods
			#region Public Methods

			public void Run()
			{
				// Invokes the action captured at enqueue time with the stored item.
				GetAction()(GetItem());
			}
			#endregion
			#endregion
		}
		#endregion
	}
}
