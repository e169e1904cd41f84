namespace MelmeTor.IO.IPCEvents
{
    /// <summary>
    /// Receives the control messages that the other end of an event-source pipe sends.
    /// </summary>
    public interface IMessageSink
    {
        void HandleControlMessage(Message message);
    }
}
