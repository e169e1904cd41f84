/*
 * Runs trees of tasks in which each Process call does one step and returns true while steps
 * remain. Process drives a tree to the end on the calling thread. ProcessSlicedInUiThread runs one
 * step per queued UI-thread callback and queues the next until the tree reports done. Node walks
 * its children in order through Current, optionally counting itself in a transaction counter, and
 * Retry restarts that walk from the first child when a step throws. Work carries the root task and
 * the failure and finish handlers.
 */
using System;
using System.Linq;
using System.Windows;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Utilities;

namespace MelmeTor.Threading
{
	public partial class Tasks
	{
		/// <summary>
		/// Calls Process until it returns false; an exception ends the loop and goes to
		/// onException, or is dropped when onException is null.
		/// </summary>
		public static void Process(TaskBase node, Action<Exception> onException)
		{
			try
			{
				while (node.Process())
				{
				}
			}
			catch (Exception ex)
			{
				if (onException != null)
					onException(ex);
			}
		}

		public static void ProcessSlicedInUiThread(Container container, Work work)
		{
			// Only one step runs per callback, so the UI thread can handle other queued work
			// between steps. A throw while ExceptionHandler is null is not caught here and leaves
			// the callback.
			container.ComponentByType<WorkerThreadPool>().UiThread.BeginInvoke(() =>
				{
					var hasMore = false;
					LockTimeWatch watch;
					try
					{
						// hasMore takes the result of one Process call made through LockTimeWatch,
						// whose LockTime is later handed to FinishHandler.
						watch = new LockTimeWatch(() => hasMore = work.Tasks.Process());
					}
					catch (Exception ex) when (work.ExceptionHandler != null)
					{
						// A failing slice ends the work and goes to its handler.
						work.ExceptionHandler(ex);
						return;
					}
					if (hasMore)
					{
						// The re-entered method queues itself again, so each further step goes
						// through two queued callbacks.
						container.ComponentByType<WorkerThreadPool>().UiThread.BeginInvoke(() => ProcessSlicedInUiThread(container, work), "UI INVOKE");
					}
					else
					{
						if (work.FinishHandler != null)
							work.FinishHandler(work.Duration, watch.LockTime);
					}
				},
				"DB PROCESS START");
		}

		/// <summary>
		/// An exception from a slice stops the work and goes to onException.
		/// </summary>
		public static void ProcessSlicedInUiThread(Container container, TaskBase node, Action<Exception> onException)
		{
			ProcessSlicedInUiThread(container, new Work { Tasks = node, ExceptionHandler = onException });
		}

		public static void RethrowException(Exception ex)
		{
			throw ex;
		}

		#region Classes

		public class ClearClipboard : TaskBase
		{
			public ClearClipboard(Container container) : base(container)
			{
			}

			public override bool Process()
			{
				try
				{
					Clear();
				}
				catch
				{
				}
				return false;
			}

			// WPF's clipboard in its own method, so that where WPF cannot load, clearing fails inside the try.
			static void Clear()
			{
				Clipboard.Clear();
			}
		}

		public class CopyPaste : Retry
		{
			public CopyPaste(Container container) : base(container)
			{
			}

			/// <summary>
			/// Copy and paste run as consecutive children, so when paste throws, Retry starts again
			/// at copy; with the default of three, a third failure is rethrown.
			/// </summary>
			public CopyPaste(Container container, Action copy, Action paste) : base(container)
			{
				AddNode(new Invoke(Container, () => Execute.Call(copy, Execute.Mode.FailAlways)));
				AddNode(new Invoke(Container, () => Execute.Call(paste, Execute.Mode.FailAlways)));
			}
		}

		public class Dispose : TaskBase
		{
			public Dispose(Container container, IDisposable disposable) : base(container)
			{
				Disposable = disposable;
			}

			public override bool Process()
			{
				Disposable.Dispose();
				return false;
			}

			public IDisposable Disposable { get; set; }
		}

		public class GC : TaskBase
		{
			public GC(Container container) : base(container)
			{
			}

			public override bool Process()
			{
				Utils.TwoPassGC();
				return false;
			}
		}

		public partial class Invoke : TaskBase
		{
			public Invoke(Container container, Action action) : this(container, action, Execute.Mode.FailAlways)
			{
			}

			public Invoke(Container container, Action<Invoke> action) : this(container, action, Execute.Mode.FailAlways)
			{
			}

			public Invoke(Container container, Action<Invoke> action, Execute.Mode mode) : base(container)
			{
				Action = action;
				Mode = mode;
			}

			public Action<Invoke> Action { get; set; }
			public Execute.Mode Mode { get; set; }

			public override bool Process()
			{
				Execute.Call(() => Action(this), Mode);
				return false;
			}
		}

		public class InvokeLater : TaskBase
		{
			public InvokeLater(Container container, Func<TaskBase> createTasks) : base(container)
			{
				CreateTasks = createTasks;
			}

			public Func<TaskBase> CreateTasks { get; set; }

			/// <summary>
			/// Builds the subtree only when this step runs and appends it to the parent's children;
			/// the task needs a parent, and each run appends a fresh subtree.
			/// </summary>
			public override bool Process()
			{
				Parent.Children.Add(CreateTasks());
				return false;
			}
		}

		public class Node : TaskBase
		{
			public Node(Container container) : base(container)
			{
			}

			public Node(Container container, params TaskBase[] nodes) : base(container)
			{
				AddNodeRange(nodes);
			}

			/// <summary>
			/// With retries above zero a failing run starts again at the first child, up to that
			/// many times. No task here needs an init call, so needsInitCall must be false.
			/// </summary>
			public Node(Container container, bool needsInitCall, int retries, params TaskBase[] tasks) : this(container, tasks)
			{
				ThrowUtils.ThrowIfTrue<NotSupportedException>(needsInitCall, "Tasks need no init call.");
				RetriesLeft = retries;
			}

			public int RetriesLeft { get; set; }

			public TaskBase Current { get; set; }

			/// <summary>
			/// Each call advances Current by one step; when it reports done, Current becomes its
			/// Sibling() if that is a TaskBase, else null. Example: children A (two steps) and B
			/// give true, true (Current now B), false. Current ends null, so a later call starts
			/// again at the first child.
			/// </summary>
			public override bool Process()
			{
				try
				{
					Start();
					if (Current.IsNull())
						Current = this.ChildrenOfType<TaskBase>().FirstOrDefault();

					if (Current.IsNotNull())
					{
						if (!Current.Process())
							Current = Current.Sibling() as TaskBase;
					}

					var isNotNull = Current.IsNotNull();
					if (!isNotNull)
						End();

					return isNotNull;
				}
				catch
				{
					// End balances the Start above and the next call starts again, so a node with
					// RetriesLeft 2 gets three runs before the exception leaves it.
					End();
					if (RetriesLeft <= 0)
						throw;
					RetriesLeft--;
					Current = this.ChildrenOfType<TaskBase>().First();
					return true;
				}
			}

			public void Start()
			{
				// _isTransaction keeps the counter at most one higher per node, however often
				// Start is called during a run.
				if (!_isTransaction)
				{
					_isTransaction = true;
					if (TransactionCounter.IsNotNull())
						TransactionCounter.Value++;
				}
			}

			public void End()
			{
				if (_isTransaction)
				{
					_isTransaction = false;
					if (TransactionCounter.IsNotNull())
						TransactionCounter.Value--;
				}
			}

			private bool _isTransaction;

			public DocObj<int> TransactionCounter { get; set; }
		}

		public class Retry : Node
		{
			public static readonly int DEFAULT_RETRIES = 3;

			public Retry(Container container) : base(container)
			{
				MaxRetries = DEFAULT_RETRIES;
			}

			public Retry(Container container, params TaskBase[] nodes) : base(container, nodes)
			{
				MaxRetries = DEFAULT_RETRIES;
			}

			public Retry(Container container, Action action) : base(container)
			{
				MaxRetries = DEFAULT_RETRIES;
				AddNode(new Node(container, new Invoke(container, action, Execute.Mode.FailAlways)));
			}

			public int Retries { get; set; }
			public int MaxRetries { get; set; }

			/// <summary>
			/// Node's own RetriesLeft is spent first, since its catch rethrows only once they are
			/// gone; after that each exception raises Retries and restarts from the first child
			/// until Retries reaches MaxRetries.
			/// </summary>
			public override bool Process()
			{
				var result = false;
				try
				{
					result = base.Process();
				}
				catch (Exception ex)
				{
					Retries++;
					if (Retries < MaxRetries)
					{
						Logger.Debug(ex.Message);
						Logger.Debug(ex.StackTrace);
						Logger.Debug(typeof(Retry).Name + " - try again.");
						Current = this.ChildrenOfType<TaskBase>().First();
						result = true;
					}
					else
					{
						throw ex;
					}
				}
				return result;
			}
		}

		public abstract class TaskBase : TreeNode
		{
			/// <summary>
			/// Does one step and returns true while more steps remain; the drivers above stop on
			/// false.
			/// </summary>
			public abstract bool Process();

			public TaskBase(Container container) : base(container)
			{
			}

			public static void ProcessSlicedInUiThread(Container container, TaskBase node, Action<Exception> onException)
			{
				Tasks.ProcessSlicedInUiThread(container, node, onException);
			}
		}

		public class Work
		{
			private readonly DateTime _startTime = DateTime.UtcNow;

			public Tasks.TaskBase Tasks { get; set; }
			public DateTime StartTime { get { return _startTime; } }
			public TimeSpan Duration { get; set; }
			public Action<Exception> ExceptionHandler { get; set; }
			/// <summary>
			/// Receives Duration and the lock time of the last step when the run ends without an
			/// exception.
			/// </summary>
			public Action<TimeSpan?, TimeSpan?> FinishHandler { get; set; }
		}

		#endregion
	}
}
