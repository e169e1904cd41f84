/*
 * Runs a message server over Windows named pipes in which each client is a pair of pipe instances:
 * suffix 0 carries outgoing messages and suffix 1 incoming ones. RunServer loops while Alive,
 * creating both pipes, starting overlapped connects and waiting until both are connected, then
 * hands the pair to a worker-pool thread that reads messages and raises MessageReceived.
 * SendMessage broadcasts to every connected client under the connectedClients lock, which also
 * guards the Alive change in Terminate. Terminate sends a Terminate message, clears Alive and
 * fires Terminating, whose event also wakes the pending connect wait so the loop can exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MelmeTor.Logging;
using MelmeTor.Threading;
using MelmeTor.Model;

using NLog;

using kern32 = MelmeTor.Windows.Libraries.Kernel32;

namespace MelmeTor.IO.NamedPipes
{
    public class Server
        : Base, IDisposable, IMessageService
    {
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Started fires once, after the first pipe pair is waiting for a client.
        /// </summary>
        public SyncPoint Started { get; private set; }
        public SyncPoint Terminating { get; private set; }
        public SyncPoint Terminated { get; private set; }

        /// <summary>
        /// Fires once, when the first client thread begins.
        /// </summary>
        public SyncPoint ClientStarted { get; private set; }

        public bool LogVerbose { get; set; }

        private string pipeName;

        private List<ClientInfo> connectedClients;

        public bool Alive { get; private set; }

        /// <summary>
        /// When true, removing the last connected client calls Terminate.
        /// </summary>
        public bool TerminateWhenLastClientDisconnects { get; set; }

        public Server(Container container, string pipeName, bool logVerbose)
            : base(container)
        {
            this.pipeName = pipeName;
            this.connectedClients = new List<ClientInfo>();

            Started = new SyncPoint();
            Terminating = new SyncPoint();
            Terminated = new SyncPoint();
            ClientStarted = new SyncPoint();

            this.LogVerbose = logVerbose;

            // WaitAny returns an index into this array, so the order must match Result: 0 is the
            // out pipe, 1 the in pipe, and 2, Terminating, maps to no Result value.
            this.waitHandles = new WaitHandle[] { outOverlap.Event, inOverlap.Event, Terminating.Event };
        }

        /// <summary>
        /// Returns at once; callers learn the outcome from Started, ClientStarted and Alive.
        /// </summary>
        public void RunServerAsynchronous()
        {
            Log(NLog.LogLevel.Debug, "Starting server process in background thread.  Will not wait for or check successful startup.  Check ClientStarted SyncPoint, and .Alive to confirm server runs successfully.");

            this.Container
                .ComponentByType<WorkerThreadPool>()
                .StartWork(RunServer);
        }

        public void RunServer()
        {
            Log(LogLevel.Debug, "RunServer... Thread: {0}, Task: {1}");

            // Set before the loop starts, since RunSequentialServer runs only while Alive;
            // Terminate clears it.
            Alive = true;

            try
            {
                RunSequentialServer();
            }
            catch (IOException e)
            {
                MelmeTor.Logging.Logger.LogException(e);
            }

            Log(LogLevel.Debug, "...Done Listening");

            Terminated.Fire();

            Log(LogLevel.Debug, "RunServer completed.");
        }

        private void RunSequentialServer()
        {
            while (Alive)
            {
                // Each pass builds a fresh pipe pair; the existing Overlap objects are reused for
                // every pass.
                var outFile = CreatePipe(0);
                CreateIoArea(outFile, outOverlap);

                var inFile = CreatePipe(1);
                CreateIoArea(inFile, inOverlap);

                Started.FireOnce();

                // The first wait returns whichever pipe connected first and the second must return
                // the other one. Example: out connects (0), then in (1); 1 differs from 0, so the
                // pair is served. A repeated index, a 535 result or a wake-up from Terminating
                // closes both handles and the loop starts again, or stops if Alive is now false.
                var result = WaitForConnection(outFile, inFile);
                if (result == (int)Result.OutFile || result == (int)Result.InFile)
                {
                    var secondResult = WaitForConnection(outFile, inFile);
                    if (secondResult == (int)Result.OutFile || secondResult == (int)Result.InFile)
                    {
                        if (secondResult != result)
                        {
                            EstablishCommunication(outFile, inFile);
                        }
                        else
                        {
                            inFile.Close();
                            outFile.Close();
                        }
                    }
                    else
                    {
                        inFile.Close();
                        outFile.Close();
                    }
                }
                else
                {
                    inFile.Close();
                    outFile.Close();
                }                
            }
        }

        /// <summary>
        /// The name is pipeName plus the number, so pipeName "svc" gives \\.\pipe\svc0 and
        /// \\.\pipe\svc1. Up to 255 instances, 4096-byte buffers each way, and a failed create
        /// throws an IOException that stops the server.
        /// </summary>
        private Microsoft.Win32.SafeHandles.SafeFileHandle CreatePipe(int pipeNumber)
        {
            var pipe = kern32.CreateNamedPipe(
                                    @"\\.\pipe\" + pipeName + pipeNumber.ToString(),
                                    kern32.DUPLEX | kern32.OVERLAPPED,
                                    kern32.BYTE | kern32.WAIT,
                                    255,
                                    4096,
                                    4096,
                                    0,
                                    IntPtr.Zero);
            if (pipe.IsInvalid)
            {
                throw new IOException(string.Format("Failed to create out pipe {0}.  {1}", pipeName, kern32.GetLastError()));
            }

            return pipe;
        }

        /// <summary>
        /// Used for both pipes despite the parameter name. A zero return leaves the connect outcome
        /// to be read later from the overlapped result in WaitForConnection; a nonzero return is
        /// treated as failure.
        /// </summary>
        private void CreateIoArea(Microsoft.Win32.SafeHandles.SafeFileHandle outFile, Overlap overlap)
        {
            var result = kern32.ConnectNamedPipe(outFile, overlap.NativeOverlap);
            if (result != 0)
            {
                throw new IOException(string.Format("Failed to create I/O event for out pipe: {0}", kern32.GetLastError()));
            }
        }

        private int WaitForConnection(Microsoft.Win32.SafeHandles.SafeFileHandle outFile, Microsoft.Win32.SafeHandles.SafeFileHandle inFile)
        {
            var index = WaitHandle.WaitAny(waitHandles);
            if (index == (int)Result.OutFile || index == (int)Result.InFile)
            {
                // The signalled pipe's own connect result. Its manual-reset event is reset, so the
                // next wait ends for the other pipe. A completed connect counts as connected, 535
                // as not connected; any other code throws, which ends the listen loop in RunServer.
                var overlap = index == (int)Result.OutFile ? outOverlap : inOverlap;
                ((EventWaitHandle)overlap.Event).Reset();
                uint transferred;
                // The final false makes GetOverlappedResult return without blocking; on failure
                // the code comes from GetLastError.
                var connectedResult = kern32.GetOverlappedResult(index == (int)Result.OutFile ? outFile : inFile, overlap.NativeOverlap, out transferred, false) ? 0 : kern32.GetLastError();
                switch (connectedResult)
                {
                    case 0:
                    // A 997 result also returns the pipe's index, so it too counts as connected.
                    case 997:
                        return index;
                    case 535:
                        return (int)Result.NotConnected;
                    default:
                        throw new IOException(string.Format("Failed to Connect Named Pipe: {0}", connectedResult));
                }
            }
            else
            {
                // Index 2 means Terminating fired.
                return (int)Result.NotConnected;
            }
        }

        /// <summary>
        /// Each handle is wrapped in an asynchronous FileStream, matching the overlapped pipes: the
        /// out pipe only writes and the in pipe only reads.
        /// </summary>
        private void EstablishCommunication(Microsoft.Win32.SafeHandles.SafeFileHandle outFile, Microsoft.Win32.SafeHandles.SafeFileHandle inFile)
        {
            var comm = new ClientInfo();
            comm.InPipe = inFile;
            comm.OutPipe = outFile;             
            comm.InStream = new FileStream(inFile, FileAccess.Read, 4096, true);
            comm.OutStream = new FileStream(outFile, FileAccess.Write, 4096, true);
            comm.MessageWriter = new MessageWriter(comm.OutStream);
            comm.MessageReader = new MessageReader(comm.InStream);

            // The client is registered before its thread starts, so SendMessage can reach it at
            // once.
            AddClient(comm);

            Log(LogLevel.Debug, "Client connect: starting client thread");
            
            this.Container
                .ComponentByType<WorkerThreadPool>()
                .StartWork(() => DoClientProcessing(comm));
        }

        /// <summary>
        /// Blocks in MessageReceiver until it returns or throws; every exception is caught and
        /// logged so the handles are always closed and the client removed, and removal may end the
        /// server.
        /// </summary>
        private void DoClientProcessing(object state)
        {
            Log(LogLevel.Debug, "ClientThreadStart");

            var client = state as ClientInfo;

            ClientStarted.FireOnce();

            try
            {
                MessageTransfer.MessageReceiver(client.MessageReader, client.MessageWriter, x => OnMessageReceived(x));
            }
            catch (Exception e)
            {
                MelmeTor.Logging.Logger.LogException(e);
            }

            Log(LogLevel.Debug, "ClientThreadStart: cleaning up client");

            client.Dispose();
            RemoveClient(client);

            Log(LogLevel.Debug, "ClientThreadStart: completed");
        }

        public void SendMessage(byte[] messageBuffer)
        {
            SendMessage(new Message(messageBuffer));
        }

        /// <summary>
        /// Writes run on the caller's thread while the lock is held, so broadcasts are serialized
        /// with AddClient, RemoveClient and Terminate. After Terminate clears Alive nothing is
        /// sent.
        /// </summary>
        public void SendMessage(Message message)
        {
            lock (connectedClients)
            {
                if (!Alive)
                {
                    return;
                }

                foreach(var client in connectedClients)
                { 
                    client.MessageWriter.Write(message);
                }
            }
        }

        /// <summary>
        /// Only the call that finds Alive true sends the Terminate message and fires Terminating;
        /// later calls do nothing.
        /// </summary>
        public void Terminate()
        {
            Log(LogLevel.Debug, "Terminate");

            var terminationRequested = false;

            lock(connectedClients)
            {
                if (Alive)
                {
                    // The lock is re-entrant, so the nested SendMessage on this thread takes it
                    // again; it must run before Alive is cleared or it would send nothing.
                    SendMessage(new Message(MessageType.Terminate));

                    Alive = false;
                    
                    terminationRequested = true;
                }
            }

            if (terminationRequested)
            {
                // Fired outside the lock; its event wakes WaitForConnection so the listen loop can
                // see that Alive is false.
                Terminating.Fire();
            }
        }

        private void AddClient(ClientInfo client)
        {
            lock (connectedClients)
            {
                connectedClients.Add(client);
            }
        }

        private void RemoveClient(ClientInfo client)
        {
            var shouldTerminate = false;

            lock (connectedClients)
            {
                connectedClients.Remove(client);
                // The count is read under the lock, but Terminate is called only after the lock is
                // released.
                shouldTerminate = connectedClients.Count() == 0;                
            }

            if (shouldTerminate && TerminateWhenLastClientDisconnects)
            {
                Terminate();
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Dispose(false) releases nothing, since every release here is under the disposing branch.
        /// </summary>
        ~Server()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Set first so a repeated Dispose call does nothing.
                disposed = true;

                if (disposing)
                {
                    Started.Dispose();
                    Terminated.Dispose();
                    ClientStarted.Dispose();
                    Terminating.Dispose();

                    if (inOverlap != null)
                    {
                        inOverlap.Dispose();
                        inOverlap = null;
                    }

                    if (outOverlap != null)
                    {
                        outOverlap.Dispose();
                        outOverlap = null;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes through Logger.Debug whenever LogVerbose is set, whatever the level argument.
        /// </summary>
        private void Log(NLog.LogLevel level, string message, params object[] args)
        {
            if (LogVerbose)
            {
                MelmeTor.Logging.Logger.Debug(message, args);
            }
        }

        /// <summary>
        /// Runs on each client's worker thread, so handlers can run at the same time for different
        /// clients.
        /// </summary>
        private void OnMessageReceived(byte[] message)
        {
            if (MessageReceived != null)
            {
                MessageReceived(this, new MessageReceivedEventArgs(message));
            }
        }

        /// <summary>
        /// Their events make up the first two entries of waitHandles, and WaitForConnection resets
        /// them after each connect.
        /// </summary>
        private Overlap inOverlap = new Overlap();
        private Overlap outOverlap = new Overlap();

        private WaitHandle[] waitHandles;

        /// <summary>
        /// Values equal the WaitAny indexes of the out and in pipe events; NotConnected covers any
        /// other outcome.
        /// </summary>
        private enum Result
        {
            NotConnected = -1,
            OutFile = 0,
            InFile = 1
        }

        /// <summary>
        /// Holds the two handles, their streams and the message reader and writer built on them for
        /// one connected client.
        /// </summary>
        private sealed class ClientInfo
        {
            public Microsoft.Win32.SafeHandles.SafeFileHandle InPipe { get; set; }
            public Microsoft.Win32.SafeHandles.SafeFileHandle OutPipe { get; set; }
            public FileStream InStream { get; set; }
            public FileStream OutStream { get; set; }
            public MessageWriter MessageWriter { get; set; }
            public MessageReader MessageReader { get; set; }

            /// <summary>
            /// Closes the pipe handles first, then the streams, then the streams through the writer
            /// and reader.
            /// </summary>
            public void Dispose()
            {
                InPipe.Close();
                OutPipe.Close();
                InStream.Close();
                OutStream.Close();
                MessageWriter.CloseStream();
                MessageReader.CloseStream();
            }
        }
    }
}
