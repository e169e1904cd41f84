/*
 * Development command that creates a client for ITestService through the shared WebServiceFactory
 * and asks the remote service to throw an exception. It gives a way to exercise how service faults
 * reach the client.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;

using MelmeTor.Application.Online;
using MelmeTor.Patterns;

namespace CalvaTia.Development.Commands
{
    /// <summary>
    /// Asks the test service to throw an exception
    /// </summary>
    public class CommandTestServiceThrowException : CommandCustomBase
    {
        #region Constructor

        public CommandTestServiceThrowException(Container container)
            : base(container)
        {
        }

        #endregion

        #region Methods

        protected override void ExecuteCore(object parameter)
        {
            // The using block disposes the client after the call, even when the call throws.
            using (var serviceClient = Singleton<WebServiceFactory>.Instance.CreateClient<ITestService>())
            {
                serviceClient.Channel.ThrowException();
            }
        }

        #endregion
    }
}
