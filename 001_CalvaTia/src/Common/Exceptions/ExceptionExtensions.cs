/*
 * Helpers that classify PowerPoint COM exceptions by message, log each one at a level that matches
 * its class, and run a function while catching and logging whatever it throws.
 */
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Commands;
using CalvaTia.WindowManagement;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

using System;
using System.Runtime.InteropServices;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Exceptions
{
    public static class ExceptionExtensions
    {
        public static bool IsIgnoredPptException(this Exception ex)
        {
            // Three known messages count as ignored. Any exception that IsA does not match against
            // one of them is logged in full.
            return ex.IsA<COMException>(PptExceptionMessages.MESSAGE_AUTOMATION_RIGHTS_ARE_NOT_GRANTED) ||
                   ex.IsA<COMException>(PptExceptionMessages.MESSAGE_PRESENTATION_CANNOT_BE_MODIFIED) ||
                   ex.IsA<COMException>(PptExceptionMessages.MESSAGE_INVALID_REQUEST);
        }

        /// <summary>
        /// Logs the exception; ignored ppt exceptions are logged at debug level only.
        /// </summary>
        public static void LogPptException(this Exception ex)
        {
            if (ex.IsIgnoredPptException())
            {
                Logger.Debug(ex.Message + " " + ex.StackTrace);
            }
            else
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Calls the specified action and logs ppt exceptions.
        /// </summary>
        /// <param name="action">The action.</param>
        public static T Call<T>(Func<T> action)
        {
            // Every exception is caught, so on failure the caller receives default(T), such as
            // null for a reference type or 0 for int. The caller cannot tell this apart from a
            // real result with that value.
            var result = default(T);
            try
            {
                result = action.Invoke();
            }
            catch (Exception exception)
            {
                exception.LogPptException();
            }
            return result;
        }

    }
}
