using System.Globalization;
using System.Xml.Linq;

namespace MelmeTor.Extensions
{
    public static class XElementExtensions
    {
        /// <summary>
        /// Sets the attribute, replacing one of the same name. Values are written the XML way
        /// (culture-neutral numbers, lower-case booleans); a null value leaves no attribute.
        /// </summary>
        public static void AddAttribute(this XElement element, string name, object value)
        {
            element.SetAttributeValue(name, value);
        }

        public static bool HasAttribute(this XElement element, string name)
        {
            return element.Attribute(name) != null;
        }

        /// <summary>
        /// The attribute's text, or null when the element has no such attribute.
        /// </summary>
        public static string AttributeString(this XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute == null ? null : attribute.Value;
        }

        /// <summary>
        /// The attribute read as an integer, or defaultValue when it is missing or no integer.
        /// </summary>
        public static int AttributeInt(this XElement element, string name, int defaultValue)
        {
            int value;
            string text = element.AttributeString(name);
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}
