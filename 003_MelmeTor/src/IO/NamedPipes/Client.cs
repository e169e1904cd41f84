/*
 * Connects as a client to an existing pair of named pipes and exchanges messages over them.
 * RunBlocked opens a read pipe and a write pipe, wraps each in an overlapped FileStream with a
 * message reader or writer, fires Started, then hands control to MessagePump, which passes each
 * incoming buffer to MessageReceived. Terminated fires whenever RunBlocked exits, whether the
 * connection ended or failed. SendMessage and Terminate need Writer, which exists only once
 * Started has fired. Dispose closes the streams, the handles and both sync points.
 */
using System;
using Microsoft.Win32.SafeHandles;
using System.IO;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace MelmeTor.IO.NamedPipes {
    public partial class Client : ModelBase, IDisposable, IMessageService {
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public SyncPoint Started { get; private set; }
        public SyncPoint Terminated { get; private set; }
        private string Name { get; set; }
        private bool IsDisposed { get; set; }
        private FileStream ReaderPipe { get; set; }
        private SafeFileHandle ReaderHandle { get; set; }
        private FileStream WriterPipe { get; set; }
        private SafeFileHandle WriterHandle { get; set; }
        private MessageWriter Writer { get; set; }
        private MessageReader Reader { get; set; }

        public Client(Container container, string pipeName)
            : base(container) {
            Name = pipeName;
            Started = new SyncPoint();
            Terminated = new SyncPoint();
        }

        public void SendMessage(byte[] messageBuffer) {
            SendMessage(new Message(messageBuffer));
        }

        public void SendMessage(Message message) {
            // Writer is null until Communicate assigns it, so this call needs Started to have
            // fired first.
            Writer.Write(message);
        }

        public void Terminate() {
            // ReaderPipe is set only in Communicate, so no terminate message is sent if the pipes
            // were never opened.
            if (ReaderPipe != null) {
                SendMessage(new Message(MessageType.Terminate));
            }
        }

        public void RunAsynchronous() {
            // Runs the whole blocking connection on a pool worker so the caller returns at once.
            Container.ComponentByType<WorkerThreadPool>().StartWork(RunBlocked);
        }

        public void RunBlocked() {
            try {
                // The read pipe uses suffix 0 and the write pipe suffix 1, so the server must
                // expose both names.
                ReaderHandle = CreatePipeFile(0, NativeMethods.GenericFlags.GenericRead);
                WriterHandle = CreatePipeFile(1, NativeMethods.GenericFlags.GenericWrite);
                Communicate();
            }
            catch (IOException E) {
                Logger.LogException(E);
            }
            catch (Exception E) {
                Logger.LogException(E);
                throw;
            }
            finally {
                // Terminated fires on every exit, even when opening failed and Started never
                // fired.
                Execute.Call(Terminated.Fire, Execute.Mode.NeverFail);
            }
        }

        private SafeFileHandle CreatePipeFile(int N, NativeMethods.GenericFlags flags) {
            // The name ends in Name followed by N; with Name "svc" and N 1 it ends in "svc1".
            string pipeName = DEVICENAMEPIPEPREFIX + MachineName + PIPENAMEPREFIX + Name + N;
            SafeFileHandle handle = NativeMethods.CreateFile(
                pipeName,   // pipe name 
                flags,
                0,          // no FILE_SHARE parameters 
                IntPtr.Zero,// default security attributes
                NativeMethods.CreationDisposition.OpenExisting,// opens existing pipe 
                NativeMethods.FileAttributes.FileFlagOverlapped,
                IntPtr.Zero);// no template file 

            // OpenExisting fails when no server has created the pipe, so the handle comes back
            // invalid.
            if (handle.IsInvalid) {
                throw new IOException(string.Format("Failed to create file PIPE, Pipename: {0}", pipeName));
            }

            return handle;
        }

        private void Communicate() {
            // isAsync true matches the FileFlagOverlapped the handles were opened with.
            ReaderPipe = new FileStream(ReaderHandle, System.IO.FileAccess.ReadWrite, 4096, true);
            WriterPipe = new FileStream(WriterHandle, System.IO.FileAccess.ReadWrite, 4096, true);
            Reader = new MessageReader(ReaderPipe);
            Writer = new MessageWriter(WriterPipe);
            Started.Fire();
            // Blocks until the pump ends, which keeps RunBlocked and its worker busy for the whole
            // connection.
            MessagePump.Pump(Reader, Writer, OnMessageReceived);
        }

        #region IDisposable Implementation

        /// <summary>
        /// Releases the unmanaged and managed resources used by an instance of this class.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by an instance of this class, and optionally disposes of the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to dispose of both the managed and the unmanaged resources; false to dispose of only the unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing) {
            // A second Dispose does nothing.
            if (IsDisposed) {
                return;
            }
            IsDisposed = true;

            if (disposing) {
                if (ReaderPipe != null) {
                    ReaderPipe.Close();
                }
                // Streams are closed before handles, and the IsClosed checks skip handles that are
                // already closed.
                if (ReaderHandle != null && !ReaderHandle.IsClosed) {
                    ReaderHandle.Close();
                }
                if (WriterPipe != null) {
                    WriterPipe.Close();
                }
                if (WriterHandle != null && !WriterHandle.IsClosed) {
                    WriterHandle.Close();
                }
                Started.Dispose();
                Terminated.Dispose();
            }
        }
        #endregion

        private void OnMessageReceived(byte[] messageBuffer) {
            // Copying to a local keeps an unsubscribe between the null check and the call from
            // causing a null invocation.
            EventHandler<MessageReceivedEventArgs> handler = MessageReceived;
            if (handler != null) {
                handler(this, new MessageReceivedEventArgs(messageBuffer));
            }
        }
    }
}
