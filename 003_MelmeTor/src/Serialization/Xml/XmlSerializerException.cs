using System;

namespace MelmeTor.Serialization.Xml
{
    /// <summary>
    /// The XML does not hold what the type being read needs, such as a mandatory value, or names
    /// a type that is not registered.
    /// </summary>
    public class XmlSerializerException : Exception
    {
        public XmlSerializerException()
            : base("A mandatory value is missing in the xml")
        {
        }

        public XmlSerializerException(string message)
            : base(message)
        {
        }
    }
}
