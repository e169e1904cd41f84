/*
 * Runs in the server process: it subscribes to a local event source and relays the events it
 * raises to connected pipe clients. Events are queued in an action queue using a predicate and
 * delay supplied by the caller. The queue's action serializes each item and sends it over the
 * pipe. A named wait handle is set once the pipe server starts, which is what the client's startup
 * wait listens for. Events arriving before that point, or after termination begins, are dropped.
 * Control messages from clients are decoded and passed to the event source.
 */
using System;
using System.Threading;
using MelmeTor.IO.NamedPipes;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace MelmeTor.IO.IPCEvents
{
    public class EventSourceServer<T> : Base, IDisposable where T : EventArgs, IBinary
    {
        /// <summary>
        /// This lock guards OperationEnabled, so enqueueing cannot interleave with enabling
        /// operation or with the termination path that aborts the queue.
        /// </summary>
        private readonly object reentrancyLock = new object();

        public EventSourceServer(Container container, IEventSource<T> eventSource, string serverName,
            int delayInMillis, Func<T[], T, bool> predicateFunc) :
                base(container)
        {
            ServerName = serverName;
            EventReady = new EventWaitHandle(false, EventResetMode.AutoReset,
                EventSourceServerUtils.ToStartedEventName(ServerName));
            NamedPipeServer = new Server(container, ServerName, true);
            NamedPipeServer.TerminateWhenLastClientDisconnects = true;
            NamedPipeServer.Started.Handler += StartedHandler;
            NamedPipeServer.Terminating.Handler += TerminatingHandler;
            NamedPipeServer.ClientStarted.Handler += ClientStartedHandler;
            Queue = new ActionQueue<T>(container, "EventSourceQueue");
            Queue.PredicateFunc = predicateFunc;
            Queue.ActionFunc = EventCallback;
            Queue.DelayInMillis = delayInMillis;
            Queue.RunAsynchronous(1);
            EventSource = eventSource;
            // The handler is subscribed before Init so events raised during Init still reach
            // EventHandler, which drops them until the pipe server has started.
            EventSource.Trigger += EventHandler;
            EventSource.Init();
            NamedPipeServer.MessageReceived += OnMessageReceived;
        }

        public string ServerName { get; private set; }

        public void RunAsynchronous()
        {
            NamedPipeServer.RunServerAsynchronous();
        }

        #region Event handling

        private void StartedHandler(object sender, EventArgs e)
        {
            // Enabling operation and setting the started handle under one lock means a client
            // woken by that handle finds events already being queued.
            lock (reentrancyLock)
            {
                OperationEnabled = true;
                EventReady.Set();
            }
        }

        private void TerminatingHandler(object sender, EventArgs e)
        {
            // Operation is disabled before the abort, under the lock, so EventHandler cannot
            // enqueue into a queue that is being aborted.
            lock (reentrancyLock)
            {
                OperationEnabled = false;
                Queue.Abort();
            }
        }

        private void ClientStartedHandler(object sender, EventArgs e)
        {
            // This sets a second named handle, built with the ClientStarted suffix. It is opened
            // only to be set and is disposed right away.
            var eventReady = new EventWaitHandle(false, EventResetMode.AutoReset,
                EventSourceServerUtils.ToClientStartedEventName(ServerName));
            try
            {
                eventReady.Set();
            }
            finally
            {
                eventReady.Dispose();
            }
        }

        private void EventHandler(object sender, T e)
        {
            lock (reentrancyLock)
            {
                if (OperationEnabled)
                {
                    Queue.Enqueue(e);
                }
            }
        }

        private void EventCallback(T obj)
        {
            // Send failures are logged and kept from propagating into the queue's action call.
            try
            {
                NamedPipeServer.SendMessage(obj.ToBytes());
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        public Server NamedPipeServer { get; set; }
        public ActionQueue<T> Queue { get; private set; }
        protected IEventSource<T> EventSource { get; set; }
        private EventWaitHandle EventReady { get; set; }
        private bool OperationEnabled { get; set; }

        #endregion

        protected virtual void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            var message = new NamedPipes.Message(e.Data);
            // Pipe messages of any other type are ignored.
            if (message.Type == NamedPipes.MessageType.IpcControl)
            {
                Execute.Call(() => EventSource.HandleControlMessage(Message.FromBytes(message.Data)),
                    Execute.Mode.NeverFailLogExceptions);
            }
        }

        public void Dispose()
        {
            // Exit is called on the event source before it is disposed. If the source is not
            // IDisposable, the reference is kept.
            EventSource.Exit();
            if (EventSource is IDisposable)
            {
                (EventSource as IDisposable).Dispose();
                EventSource = null;
            }
        }
    }
}
