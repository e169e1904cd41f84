using System;

namespace MelmeTor.IO.NamedPipes
{
    /// <summary>
    /// One end of a named pipe pair: sends messages, reports received ones, and tells the other
    /// end to stop.
    /// </summary>
    public interface IMessageService
    {
        event EventHandler<MessageReceivedEventArgs> MessageReceived;
        void SendMessage(byte[] messageBuffer);
        void SendMessage(Message message);
        void Terminate();
    }
}
