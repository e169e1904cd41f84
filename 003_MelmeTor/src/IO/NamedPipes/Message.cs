/*
 * Carries one named-pipe message: a type, an optional byte payload and a number. Two messages are
 * equal when their exact runtime types match, their types match and their payloads compare equal
 * through ArraysEqual; MessageNumber plays no part in equality.
 */
using MelmeTor.Extensions;

namespace MelmeTor.IO.NamedPipes
{
    public class Message : System.IEquatable<Message>
    {
        private byte[] data;
        public byte[] Data { get { return data; } set { data = value; } }

        private MessageType type;
        public MessageType Type { get { return type; } set { type = value; } }

        private int messageNumber;
        public int MessageNumber { get { return messageNumber; } set { messageNumber = value; } }

        public Message()
        {
        }

        /// <summary>
        /// Payload messages always get the Data type.
        /// </summary>
        public Message(byte[] data)
        {
            this.Type = MessageType.Data;
            this.Data = data;
        }

        /// <summary>
        /// Control messages such as Terminate carry no payload, so Data stays null.
        /// </summary>
        public Message(MessageType type)
        {
            this.Type = type;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Exact type comparison, so a subclass instance never equals a plain Message.
            if (!GetType().Equals(obj.GetType()))
            {
                return false;
            }

            return this.Equals(obj as Message);
        }

        public bool Equals(Message other)
        {
            return (this.Type == other.Type &&
                this.Data.ArraysEqual(other.Data));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
