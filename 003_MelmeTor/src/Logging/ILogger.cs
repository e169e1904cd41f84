using System;

namespace MelmeTor.Logging
{
    /// <summary>
    /// The process-wide logger behind Logger.Instance and Base.Logger. Messages with arguments are
    /// composite format strings ({0}); IncIndent and DecIndent shift later lines, see LogScope.
    /// </summary>
    public interface ILogger
    {
        void Debug(object obj);
        void Debug(string message, params object[] args);
        void Info(string message, params object[] args);
        void Error(Exception ex, string message);
        void LogException(Exception ex);
        void LogException(Exception ex, string description);
        /// <summary>
        /// For exceptions that reached the user interface, e.g. from a command or the dispatcher.
        /// </summary>
        void LogExceptionUI(Exception ex);
        void IncIndent();
        void DecIndent();
    }
}
