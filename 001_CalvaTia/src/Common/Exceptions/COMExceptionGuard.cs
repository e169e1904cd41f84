/*
 * Exception guard that runs an action and turns one specific PowerPoint COM error, recognised by
 * its message, into a UserException that carries a localized text for the user. Every other
 * exception passes through unchanged.
 */
using System;
using System.Runtime.InteropServices;
using CalvaTia.Common.Extensions;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Common.Exceptions
{
    public class COMExceptionGuard : Base, IExceptionGuard
    {
        private string pptExceptionMessage;
        private LocalizedText userExceptionMessage;


        public COMExceptionGuard(Container container, string pptExceptionMessage, LocalizedText userMessage)
            : base(container)
        {
            PptExceptionMessage = pptExceptionMessage;
            UserExceptionMessage = userMessage;
        }

        public void Call(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception exception)
            {
                if (exception.IsA<COMException>(PptExceptionMessage))
                {
                    // The UserException is built from the message text alone, so the original
                    // exception is logged here before it is replaced.
                    Logger.LogException(exception);
                    throw new UserException(UserExceptionMessage.ToString());
                }
                else
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }
            }
        }

        public string PptExceptionMessage
        {
            get { return pptExceptionMessage; }
            set { pptExceptionMessage = value; }
        }

        public LocalizedText UserExceptionMessage
        {
            get { return userExceptionMessage; }
            set { userExceptionMessage = value; }
        }
    }
}
