using System;

namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// Recognises one kind of common exception (Applies) and deals with it (HandleException).
    /// </summary>
    public interface ICommonException
    {
        bool Applies(Exception e);
        void HandleException(Exception e);
    }
}
