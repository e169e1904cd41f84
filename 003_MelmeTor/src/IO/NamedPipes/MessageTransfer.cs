using System;
using System.IO;

namespace MelmeTor.IO.NamedPipes
{
    /// <summary>
    /// The receive loop of one pipe end: hands each Data body to the callback until the other end
    /// sends Terminate or disconnects. A received Terminate is answered with Terminate, so the
    /// end that asked to stop leaves its own loop too.
    /// </summary>
    public static class MessageTransfer
    {
        public static void MessageReceiver(MessageReader reader, MessageWriter writer, Action<byte[]> onData)
        {
            while (true)
            {
                var message = reader.Read();
                if (message == null)
                    return;

                if (message.Type == MessageType.Terminate)
                {
                    try
                    {
                        writer.Write(new Message(MessageType.Terminate));
                    }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                    {
                        // The other end has already closed its pipe.
                    }
                    return;
                }

                if (message.Type == MessageType.Data)
                    onData(message.Data);
            }
        }
    }

    /// <summary>
    /// The client's name for MessageTransfer.MessageReceiver.
    /// </summary>
    public static class MessagePump
    {
        public static void Pump(MessageReader reader, MessageWriter writer, Action<byte[]> onData)
        {
            MessageTransfer.MessageReceiver(reader, writer, onData);
        }
    }

    public partial class MessageReader
    {
        public void CloseStream()
        {
            m_stream.Close();
        }
    }

    public partial class MessageWriter
    {
        public void CloseStream()
        {
            m_stream.Close();
        }
    }
}
