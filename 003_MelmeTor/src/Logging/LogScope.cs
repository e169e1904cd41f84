/*
 * Keeps a logger indented for the life of a using block: the constructor raises the indent and
 * Dispose lowers it.
 */
using System;

namespace MelmeTor.Logging
{
    public class LogScope : IDisposable
    {
        public LogScope(ILogger logger)
        {
            Logger = logger;
            Logger.IncIndent();
        }

        /// <summary>
        /// The message is logged before indenting, so it stays at the outer level, above the
        /// indented lines it introduces.
        /// </summary>
        public LogScope(ILogger logger, string message, params object[] args)
        {
            Logger = logger;
            Logger.Debug(message, args);
            Logger.IncIndent();
        }

        public void Dispose()
        {
            Logger.DecIndent();
        }

        private ILogger Logger { get; set; }
    }
}
