/*
 * Connects a client process to a separately running event server over a named pipe, first
 * launching the server executable if no process with the server's name exists. The constructor
 * blocks until the server sets a named wait handle or the timeout passes, then creates the pipe
 * client and subscribes to its incoming messages. Init starts the pipe client and Exit terminates
 * it. Each incoming payload is turned into a new T and raised through Trigger, while control
 * messages go the other way, serialized and sent to the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using MelmeTor.IO.NamedPipes;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Os;

namespace MelmeTor.IO.IPCEvents
{
    /// <summary>
    /// T needs a parameterless constructor so each received message can become a fresh instance,
    /// and IBinary so that instance can be filled from the raw bytes.
    /// </summary>
    public class EventSourceClient<T> : Base, IEventSource<T>, IMessageSink where T : EventArgs, IBinary, new()
    {
        #region Constructors and Init

        public EventSourceClient(Container container) : base(container)
        {
        }

        /// <summary>
        /// Timeout and ServerName are assigned before the running check because IsRunning compares
        /// against ServerName and StartAndWait uses Timeout as its wait limit.
        /// </summary>
        public EventSourceClient(Container container, string servername, bool writeDebugLog) : base(container)
        {
            ServerName = servername;
            Timeout = 60000;
            if (!IsRunning())
            {
                if (writeDebugLog)
                {
                    // With debug logging on, the log file path under the application data folder
                    // becomes the server's command-line arguments.
                    StartAndWait(Path.Combine(Application.Deployment.AppInfo.AppDataPath, servername + ".server-log.txt"));
                }
                else
                {
                    StartAndWait(null);
                }
            }
            // The pipe client is created only after the server was found running or has signalled
            // that it started.
            NamedPipeClient = new Client(container, ServerName);
            NamedPipeClient.MessageReceived += OnMessageReceived;
        }

        #endregion

        #region Properties

        public int Timeout { get; private set; }
        public string ServerName { get; private set; }

        #endregion

        #region IEndPoint implementation

        public virtual void Init()
        {
            NamedPipeClient.RunAsynchronous();
        }

        public void Exit()
        {
            NamedPipeClient.Terminate();
        }

        #endregion

        #region Public events

        public event EventHandler<T> Trigger;

        #endregion

        #region Message handling

        /// <summary>
        /// The message is forwarded unchanged: its serialized bytes are wrapped in a pipe message,
        /// and on the server side control payloads are decoded again with Message.FromBytes.
        /// </summary>
        public virtual void HandleControlMessage(Message message)
        {
            MelmeTor.Logging.Logger.Instance.Debug("{target}.{function} - just pass to server", message.Target, message.Function);
            NamedPipeClient.SendMessage(new NamedPipes.Message(message.ToBytes()));
        }

        #endregion

        #region Server Interaction

        private bool IsRunning()
        {
            // This is an exact process-name match, so any process with that name counts as the
            // server, including one launched by another client.
            return Process.GetProcesses().Any(p => p.ProcessName == ServerName);
        }

        private void StartAndWait(string arguments)
        {
            // The named handle is opened before the process starts, so it already exists when the
            // server sets it during startup.
            var startedEvent = new EventWaitHandle(false, EventResetMode.AutoReset,
                EventSourceServerUtils.ToStartedEventName(ServerName));
            try
            {
                Process process = Process.Start(
                    new ProcessStartInfo
                    {
                        FileName = ProcessUtils.ResolveFileRelativeToAssembly(
                            EventSourceServerUtils.ToExecutableName(ServerName)),
                        UseShellExecute = false,
                        Arguments = string.IsNullOrEmpty(arguments) ? null : arguments,
                        RedirectStandardOutput = true
                    });
                // Output is capped at 3000 characters; output beyond that is dropped by the output
                // handler.
                var builder = new StringBuilder(100, 3000);
                DataReceivedEventHandler outputHandler = (s, e) =>
                {
                    if (e.Data != null)
                    {
                        // Only the space left below MaxCapacity is appended, so a long line is cut
                        // short instead of making Append throw. Once the builder is full, later
                        // lines add nothing.
                        builder.Append(e.Data, 0, System.Math.Min(e.Data.Length, builder.MaxCapacity - builder.Length));
                    }
                };
                try
                {
                    process.OutputDataReceived += outputHandler;
                    process.BeginOutputReadLine();
                    if (!startedEvent.WaitOne(Timeout))
                    {
                        // The exception text includes the captured output and, if the process has
                        // already ended, its exit code.
                        string exitInfo = process.HasExited
                            ? $"Process exited with error {process.ExitCode}\n{builder}"
                            : $"Process did not exit in time\n{builder}";
                        throw new Exception("Test Server not started: " + ServerName + "\n" + exitInfo);
                    }
                }
                finally
                {
                    // The handler is detached on both the success and the timeout path, so output
                    // arriving later does not touch the builder.
                    process.OutputDataReceived -= outputHandler;
                }
            }
            finally
            {
                startedEvent.Dispose();
            }
        }

        protected Client NamedPipeClient { get; set; }

        #endregion

        #region Event handling

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // When there are no subscribers, no T is built. Otherwise the payload is parsed and
            // raised synchronously inside this handler.
            if (Trigger != null)
            {
                var arg = new T();
                arg.FromBytes(e.Data);
                Trigger(this, arg);
            }
        }

        #endregion
    }
}
