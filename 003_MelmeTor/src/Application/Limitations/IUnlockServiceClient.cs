using MelmeTor.Application.Online;

namespace MelmeTor.Application.Limitations
{
    /// <summary>
    /// Confirms a serial before LimitationControl stores it.
    /// </summary>
    public interface IUnlockServiceClient
    {
        /// <exception cref="UnlockException">The serial does not unlock the application.</exception>
        void Unlock(Serial serial, Client client);
    }
}
