using System.ServiceModel;

namespace MelmeTor.Application.Online
{
    /// <summary>
    /// Web service contract of the test service, through which developers check that faults and
    /// errors raised on the server side reach the client and the server's log.
    /// </summary>
    [ServiceContract]
    public interface ITestService
    {
        [OperationContract]
        void ThrowException();

        [OperationContract]
        void TraceError();
    }
}
