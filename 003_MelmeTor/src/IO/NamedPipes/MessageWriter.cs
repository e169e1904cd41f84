/*
 * Writes framed messages to a stream: a four-byte type, a four-byte sequence number, and for Data
 * messages a four-byte body length followed by the body, all in BitConverter's machine byte order.
 * The counter update and all writes of a frame run under one lock, so concurrent callers cannot
 * interleave frames or share a number.
 */
using System;
using System.IO;
using System.Text;

namespace MelmeTor.IO.NamedPipes
{
    public partial class MessageWriter
    {
        private Stream m_stream;
        private int m_nextMessageNumber = 0;
        private object m_writeSync = new object();

        public MessageWriter(Stream stream)
        {
            m_stream = stream;
        }

        public void Write(Message message)
        {
            lock (m_writeSync)
            {
                // Set next expected message number 
                int nextMessageNumber = NextMessageNumber;
                // The counter is advanced before the number is sent, so the first frame carries 1,
                // which matches MessageReader: it also increments before comparing.
                SetNextMessageNumber(nextMessageNumber + 1);

                // Send the message type.
                byte[] messageTypeBuffer = BitConverter.GetBytes(message.Type.ToInt());
                m_stream.Write(messageTypeBuffer, 0, messageTypeBuffer.Length);

                // Send the sequence number.
                byte[] sequenceBuffer = BitConverter.GetBytes(NextMessageNumber);
                // The number is written by itself as a separate frame field, because the reader
                // checks it against its own counter before it reads any body.
                m_stream.Write(sequenceBuffer, 0, sequenceBuffer.Length);

                if (message.Type == MessageType.Data)
                {
                    // Send the data length.
                    byte[] dataLengthBuffer = BitConverter.GetBytes(message.Data.Length);
                    m_stream.Write(dataLengthBuffer, 0, dataLengthBuffer.Length);

                    // Send the data.
                    m_stream.Write(message.Data, 0, message.Data.Length);
                }

                // Flushing ends every frame, so a buffering stream does not hold back part of it.
                m_stream.Flush();
            }
        }

        private int NextMessageNumber
        {
            get { return m_nextMessageNumber; }
        }

        private void SetNextMessageNumber(int value)
        {
            m_nextMessageNumber = value;
        }
    }
}
