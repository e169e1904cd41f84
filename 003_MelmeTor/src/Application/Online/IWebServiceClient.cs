using System;

namespace MelmeTor.Application.Online
{
    /// <summary>
    /// A web service client for one call: Channel is the service contract; disposing closes it.
    /// </summary>
    public interface IWebServiceClient<TService> : IDisposable where TService : class
    {
        TService Channel { get; }
    }
}
