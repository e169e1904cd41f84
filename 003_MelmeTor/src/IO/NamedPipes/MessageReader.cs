using System;
using System.IO;

namespace MelmeTor.IO.NamedPipes
{
    /// <summary>
    /// Reads frames in the order MessageWriter sends them: type, sequence number, and for Data a
    /// length then the body. Each integer is four BitConverter bytes in this machine's byte order.
    /// </summary>
    public partial class MessageReader
    {
        private Stream m_stream;
        private int m_nextMessageNumber = 0;
        private object m_readSync = new object();

        // A buffer to re-use for each message’s four-byte header
        private byte[] m_headerBuffer = new byte[1024];

        public MessageReader(Stream stream)
        {
            m_stream = stream;
        }

        /// <summary>
        /// Returns null when the stream ends mid-frame. Throws on a numbering mismatch or on a body
        /// longer than 1024 bytes.
        /// </summary>
        public Message Read()
        {
            lock (m_readSync)
            {
                // Set next expected message number 
                int nextMessageNumber = NextMessageNumber;
                // The counter advances before reading, so the first frame expected carries number
                // 1, as the writer sends it. A null return still uses up a number.
                SetNextMessageNumber(nextMessageNumber + 1);

                var message = new Message();

                // Read the message type
                if (m_stream.Read(m_headerBuffer, 0, 4) != 4)
                {
                    // assume the other process disconnected
                    return null;
                }
                message.Type = BitConverter.ToInt32(m_headerBuffer, 0).FromInt();

                // Read the sequence number
                if (m_stream.Read(m_headerBuffer, 0, 4) != 4)
                {
                    // assume the other process disconnected
                    return null;
                }
                message.MessageNumber = BitConverter.ToInt32(m_headerBuffer, 0);

                // Check that we’ve received the next data frame
                if (NextMessageNumber != message.MessageNumber)
                {
                    var errorMessage = String.Format("oops! comm error! expected message number {0} but got {1}",
                                                     NextMessageNumber,
                                                     message.MessageNumber);
                    // A gap or repeat in numbering is fatal; the reader does not resync.
                    throw new Exception(errorMessage);
                }

                // If the message has a body..
                if (message.Type == MessageType.Data)
                {
                    // Read the body length
                    if (m_stream.Read(m_headerBuffer, 0, 4) != 4)
                    {
                        // assume the other process disconnected
                        return null;
                    }
                    var bodyLength = BitConverter.ToInt32(m_headerBuffer, 0);

                    // A zero or negative length leaves Data null.
                    if (bodyLength > 0)
                    {
                        // Check that the body is not too long

                        if (bodyLength > m_headerBuffer.Length)
                        {
                            var errorMessage = String.Format("oops! comm error! body length {0} exceeds buffer size {1}!",
                                                             bodyLength,
                                                             m_headerBuffer.Length);

                            // Bodies are capped at the header buffer's 1024 bytes, though each is
                            // read into its own array.
                            throw new Exception(errorMessage);
                        }

                        // Read the body
                        message.Data = new byte[bodyLength];
                        // Reads repeat until the whole body has arrived; a stream end before
                        // that counts as a disconnect.
                        int bodyRead = 0, n;
                        while (bodyRead < bodyLength && (n = m_stream.Read(message.Data, bodyRead, bodyLength - bodyRead)) > 0)
                            bodyRead += n;
                        if (bodyRead != bodyLength)
                        {
                            // assume the other process disconnected
                            return null;
                        }
                    }
                }

                return message;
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
