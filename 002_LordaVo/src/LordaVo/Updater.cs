/*
 * Downloads an MSI package from an absolute URI into the temp folder and installs it with msiexec.
 * The constructor validates the URI and derives the local package path and a verbose log path.
 * Execute then downloads the package, waits until no msiexec process is running, and installs, in
 * that order. The install runs with a hidden window and is waited on for up to five minutes. Its
 * outcome is only logged, not thrown, so the calling command returns normally either way.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Web;

namespace LordaVo
{
    public class Updater
    {
        private string _uri;
        private InstallationType _installationType;
        private string _msi;
        private string _log;

        /// <summary>
        /// 1000*60*5 = 300000 ms, i.e. five minutes.
        /// </summary>
        private static readonly int INSTALL_TIMEOUT = 1000*60*5;

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa367988.aspx
        /// msiexec /L C:\setup\install.log /i Proinst.msi msiexec /L cmdline_log.txt /i MyPackage.msi PROPERTY1=value1 PROPERTY2=value2
        /// </summary>
        public Updater(string uri, InstallationType installationType)
        {
            // Relative or malformed URIs are rejected before any field is set.
            if (!System.Uri.IsWellFormedUriString(uri, UriKind.Absolute))
            {
                throw new ArgumentException("updater requires an absolute uri but uri=" + uri);
            }

            Uri = uri;
            InstallationType = installationType;
            // The package name is everything after the last '/', e.g. a URI ending in
            // "/pkg/setup.msi" gives "setup.msi"; a query string would stay part of the name.
            string fileName = Uri.Substring(Uri.LastIndexOf('/') + 1);
            Msi = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName);
            // Log is null when building the path fails, and then MsiexecCommand adds no /L*v
            // option.
            Log = CreateLogFileName(Msi);
        }

        public void Execute()
        {
            Download();
            // Install starts only once no process named msiexec remains.
            WaitNoMsiexecRunning("msiexec");
            Install();
        }

        private void WaitNoMsiexecRunning(string processName)
        {
            Logger.Instance.Debug("{0}: waiting {1} to terminate ..", typeof (Updater).Name, processName);
            while (Process.GetProcessesByName(processName).Any())
            {
                // Polls once a second, with no upper limit on the wait.
                Thread.Sleep(1000);
            }
        }

        private void Download()
        {
            Logger.Instance.Debug("{0}: downloading {1} ..", typeof (Updater).Name, Uri);
            new WebManager().DownloadFile(Uri, Msi, true);
        }

        private void Install()
        {
            Logger.Instance.Debug("{0}: starting msiexec for {1}", typeof (Updater).Name, Msi);
            // Current-user installs add /quiet; all-users installs rely on /passive alone.
            bool quiet = InstallationType == InstallationType.CurrentUser;

            ProcessStartInfo startInfo = new ProcessStartInfo();
            {
                startInfo.FileName = "msiexec";
                startInfo.Arguments = @"/passive " + MsiexecCommand(Msi, Log, quiet);
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            }
            Process process = Process.Start(startInfo);
            // On timeout the method returns without stopping msiexec, which keeps running.
            if (!process.WaitForExit(INSTALL_TIMEOUT))
            {
                Logger.Instance.Debug("{0}: msiexec did not exit within {1} ms", typeof (Updater).Name, INSTALL_TIMEOUT);
                return;
            }
            if (process.ExitCode == 0)
            {
                Logger.Instance.Debug("{0}: msiexec returns ExitCode={1}", typeof (Updater).Name, process.ExitCode);
            }
            else
            {
                Logger.Instance.Debug("{0}: msiexec returns ExitCode={1} bit verification failed!", typeof (Updater).Name, process.ExitCode);
            }
        }

        /// <summary>
        /// Example: msi C:\Temp\a.msi, log C:\Logs\a.log and quiet true give /i "C:\Temp\a.msi"
        /// /quiet REINSTALLMODE=vamus /L*v "C:\Logs\a.log". The quotes keep paths with spaces as
        /// single arguments.
        /// </summary>
        public static string MsiexecCommand(string msi, string log, bool quiet)
        {
            StringBuilder s = new StringBuilder("/i ");
            s.Append('\"');
            s.Append(msi);
            s.Append('\"');
            if (quiet)
            {
                s.Append(" /quiet");
            }
            s.Append(" REINSTALLMODE=vamus");
            if (!String.IsNullOrEmpty(log))
            {
                s.Append(" /L*v ");
                s.Append('\"');
                s.Append(log);
                s.Append('\"');
            }
            return s.ToString();
        }

        /// <summary>
        /// Uses the package name without its extension, so "a.msi" becomes "a.log" in
        /// AppInfo.AppDataPath; any exception yields null, which turns logging off.
        /// </summary>
        public static string CreateLogFileName(string msi)
        {
            try
            {
                return System.IO.Path.Combine(AppInfo.AppDataPath, System.IO.Path.GetFileNameWithoutExtension(msi) + ".log");
            }
            catch
            {
                return null;
            }
        }

        private string Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }

        private InstallationType InstallationType
        {
            get { return _installationType; }
            set { _installationType = value; }
        }

        private string Msi
        {
            get { return _msi; }
            set { _msi = value; }
        }

        private string Log
        {
            get { return _log; }
            set { _log = value; }
        }
    }
}
