/*
 * Event arguments carrying a received message body; the array is kept as passed in and exposed
 * read-only through Data.
 */
using System;

namespace MelmeTor.IO.NamedPipes
{
    public class MessageReceivedEventArgs : EventArgs
    {
        private byte[] m_data;

        public MessageReceivedEventArgs(byte[] data)
        {
            SetData(data);
        }

        public byte[] Data
        {
            get { return m_data; }
        }

        private void SetData(byte[] value)
        {
            m_data = value;
        }
    }
}
