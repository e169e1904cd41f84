using System;

namespace MelmeTor.IO.IPCEvents
{
    /// <summary>
    /// A source of events of type T: Init starts it, Exit stops it, Trigger reports each event,
    /// and control messages from the other process arrive through IMessageSink.
    /// </summary>
    public interface IEventSource<T> : IMessageSink where T : EventArgs
    {
        event EventHandler<T> Trigger;

        void Init();
        void Exit();
    }
}
