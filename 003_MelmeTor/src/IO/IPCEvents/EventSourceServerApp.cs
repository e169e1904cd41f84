/*
 * Hosts an EventSourceServer inside a Windows Forms application context without a main form, so a
 * message loop keeps the process alive while the server runs. The constructor starts the server
 * and ends the message loop when the pipe server raises Terminating. If a process matching the
 * publisher and product name is found, it is polled once per second, and the pipe server is
 * terminated after that process exits. A memory watchdog object is also created. Disposing the
 * context disposes the server.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows.Forms;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Os;
using MelmeTor.Threading;

namespace MelmeTor.IO.IPCEvents
{
    public class EventSourceServerApp<T> : ApplicationContext where T : EventArgs, IBinary
    {
        #region Properties

        private System.Windows.Forms.Timer ParentTimer { get; set; }
        private Process ParentProcess { get; set; }
        private EventSourceServer<T> Server { get; set; }
        private MemoryUsageKillSwitch MemoryWatchDog { get; set; }

        #endregion

        #region App init

        public EventSourceServerApp(EventSourceServer<T> server)
        {
            Logger.Debug("EventSourceServerApp.Create - UI does not Exit if {serverType} terminates", typeof(T).Name);
            InitServer(server);
            InitWatchDog();
            InitMemoryWatchDog();
        }

        private void InitServer(EventSourceServer<T> server)
        {
            Server = server;
            // Application.Exit ends the message loop, so pipe-server termination is what lets the
            // hosting process finish.
            Server.NamedPipeServer.Terminating.Handler += (s, e) => System.Windows.Forms.Application.Exit();
            Server.RunAsynchronous();
        }

        private void InitWatchDog()
        {
            // The parent is looked up by publisher name joined directly to product name. If no
            // match is found, no timer is created and the server runs without a parent check.
            ParentProcess =
                ProcessUtils.GetFirstMatchingProcess(Application.Deployment.AppInfo.Product.PublisherName +
                                                     Application.Deployment.AppInfo.Product.ProductName);
            if (ParentProcess != null)
            {
                ParentTimer = new System.Windows.Forms.Timer();
                ParentTimer.Tick += ParentTimerTick;
                ParentTimer.Interval = 1000;
                ParentTimer.Start();
            }
        }

        private void InitMemoryWatchDog()
        {
            MemoryWatchDog = new MemoryUsageKillSwitch();
        }

        private void ParentTimerTick(object sender, EventArgs e)
        {
            var exited = false;
            try
            {
                // If HasExited throws a Win32Exception, the parent is treated as exited, so a
                // process whose state cannot be read also stops the server.
                exited = ParentProcess.HasExited;
            }
            catch (Win32Exception ex)
            {
                exited = true;
                Logger.LogException(ex);
            }
            // in case when parent process terminates => stop server as well
            if (exited && Server.NamedPipeServer.Alive)
            {
                try
                {
                    Server.NamedPipeServer.Terminate();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (Server != null)
            {
                if (Server is IDisposable)
                {
                    Server.Dispose();
                }
                // Server is cleared after disposal, so a repeated Dispose skips both the disposal
                // and the debug log.
                Server = null;
                Logger.Debug("EventSourceServerApp.Dispose - Destroyed eventserver {name}", typeof(T).Name);
            }
        }

        #endregion
    }
}
