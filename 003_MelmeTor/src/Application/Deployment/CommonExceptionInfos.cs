using System;
using System.IO;
using System.Net;
using MelmeTor.Logging;

namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// A timed-out operation or web request: expected when offline, so one line is logged instead
    /// of the stack trace.
    /// </summary>
    public class TimeoutExceptionInfo : ICommonException
    {
        public bool Applies(Exception e)
        {
            return e is TimeoutException || (e is WebException && ((WebException)e).Status == WebExceptionStatus.Timeout);
        }

        public void HandleException(Exception e)
        {
            Logger.Debug("Timeout: {0}", e.Message);
        }
    }

    /// <summary>
    /// A file that could not be written (disk full, file locked, no access): logged as one line.
    /// </summary>
    public class WriteErrorExceptionInfo : ICommonException
    {
        public bool Applies(Exception e)
        {
            return e is UnauthorizedAccessException || (e is IOException && !(e is FileNotFoundException) && !(e is DirectoryNotFoundException));
        }

        public void HandleException(Exception e)
        {
            Logger.Debug("Write error: {0}", e.Message);
        }
    }
}
