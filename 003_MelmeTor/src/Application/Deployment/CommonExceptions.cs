using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// Class encapsulating knowledge about common (handable) exceptions.
    /// </summary>
    public static class CommonExceptions
    {

        /// <summary>
        /// Handlers are tried in registration order, so the order here sets their priority.
        /// </summary>
        static CommonExceptions()
        {
            // Initialize registered exceptions
            RegisterKnownException(new TimeoutExceptionInfo());
            RegisterKnownException(new WriteErrorExceptionInfo());
        }

        private static List<ICommonException> knownExceptions = new List<ICommonException>();

        #region Methods

        /// <summary>
        /// Determines whether the specified exception is common (known).
        /// </summary>
        public static Boolean HandleException(Exception e)
        {
            // Only the first handler whose Applies returns true handles the exception. False means
            // no registered handler recognised it.
            var knownException = knownExceptions.FirstOrDefault(x => x.Applies(e));

            if (knownException != null)
            {
                knownException.HandleException(e);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Registers a handler for a common (known) exception.
        /// </summary>
        public static void RegisterKnownException(ICommonException handler)
        {
            // Handlers are appended after those registered in the static constructor, and
            // duplicates are not filtered.
            knownExceptions.Add(handler);
        }

        #endregion
    }
}
