/*
 * Development command that creates an ITestService client through the shared WebServiceFactory and
 * asks the remote service to trace an error. It exercises the service's error tracing from the
 * client side.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;

using MelmeTor.Application.Online;
using MelmeTor.Patterns;

namespace CalvaTia.Development.Commands
{
    /// <summary>
    /// Asks the test service to trace an error
    /// </summary>
    public class CommandTestServiceTraceError : CommandCustomBase
    {
        #region Constructor

        public CommandTestServiceTraceError(Container container)
            : base(container)
        {
        }

        #endregion

        #region Methods

        protected override void ExecuteCore(object parameter)
        {
            // The client is disposed when the block ends, whether the call returns or throws.
            using (var serviceClient = Singleton<WebServiceFactory>.Instance.CreateClient<ITestService>())
            {
                serviceClient.Channel.TraceError();
            }
        }

        #endregion
    }
}
