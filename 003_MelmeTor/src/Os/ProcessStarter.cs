using System;
using System.Diagnostics;
using System.Linq;
using MelmeTor.Logging;

namespace MelmeTor.Os
{
    /// <summary>
    /// Starts other programs, documents and web addresses through Process.Start. Created through
    /// the container's Factory, so a resolver can put another starter in its place.
    /// </summary>
    public class ProcessStarter
    {
        /// <summary>
        /// Runs the program with the arguments. Errors are thrown.
        /// </summary>
        public virtual void Run(string fileName, string arguments)
        {
            Start(new ProcessStartInfo(fileName, arguments ?? string.Empty) { UseShellExecute = true });
        }

        /// <summary>
        /// Runs the program with the arguments and without a window.
        /// </summary>
        public virtual void RunHidden(string fileName, string arguments)
        {
            Start(new ProcessStartInfo(fileName, arguments ?? string.Empty)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            });
        }

        /// <summary>
        /// Opens a file, a web address or a mailto: link with the program the system chooses for
        /// it. A failure is logged, not thrown; the result says whether the start succeeded.
        /// </summary>
        public virtual bool RunSafe(string fileOrUrl)
        {
            try
            {
                Start(new ProcessStartInfo(fileOrUrl) { UseShellExecute = true });
                return true;
            }
            catch (Exception ex)
            {
                Logger.Debug("Could not start `{0}`", fileOrUrl);
                Logger.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// Whether a process of that name (without ".exe") runs.
        /// </summary>
        public virtual bool IsRunning(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            foreach (Process process in processes)
            {
                process.Dispose();
            }
            return processes.Any();
        }

        private static void Start(ProcessStartInfo info)
        {
            Logger.Debug("Starting `{0}` {1}", info.FileName, info.Arguments);
            using (Process.Start(info))
            {
            }
        }
    }
}
