/*
 * Converts MessageType to and from its int wire value by plain casts, without range checks.
 */
namespace MelmeTor.IO.NamedPipes
{
    public static class MessageExtensions
    {
        public static MessageType FromInt(this int value)
        {
            return (MessageType)value;
        }

        public static int ToInt(this MessageType type)
        {
            return (int)type;
        }
    }
}
