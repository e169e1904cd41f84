using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MelmeTor.Model;

namespace MelmeTor.Serialization.Xml
{
    /// <summary>
    /// Writes and reads the items of a collection property as child elements, each through
    /// XmlSerializer. A dictionary entry is an Entry element with a Key attribute around its
    /// value (no child for a null value).
    /// </summary>
    public static class XmlCollectionExtensions
    {
        public const string ENTRY = "Entry";
        public const string KEY = "Key";

        /// <summary>
        /// Null items of a list or array are left out, as an element cannot stand for them.
        /// </summary>
        public static void AddAll<T>(this XElement parent, Container container, T items) where T : IEnumerable
        {
            var dictionary = items as IDictionary<string, object>;
            if (dictionary != null)
            {
                foreach (KeyValuePair<string, object> entry in dictionary)
                {
                    var element = new XElement(ENTRY, new XAttribute(KEY, entry.Key));
                    if (entry.Value != null)
                    {
                        element.Add(XmlSerializer.ToXml(entry.Value, container));
                    }
                    parent.Add(element);
                }
                return;
            }
            foreach (object item in items)
            {
                if (item != null)
                {
                    parent.Add(XmlSerializer.ToXml(item, container));
                }
            }
        }

        /// <summary>
        /// Adds the objects read from elements to target, a string-keyed dictionary or a list.
        /// </summary>
        public static void AssignAll<T>(this Container container, T target, IEnumerable<XElement> elements) where T : IEnumerable
        {
            var dictionary = target as IDictionary<string, object>;
            if (dictionary != null)
            {
                foreach (XElement element in elements)
                {
                    XElement value = element.Elements().FirstOrDefault();
                    dictionary[(string)element.Attribute(KEY)] = value == null ? null : XmlSerializer.FromXml<object>(container, value);
                }
                return;
            }
            var list = (IList)target;
            foreach (XElement element in elements)
            {
                list.Add(XmlSerializer.FromXml<object>(container, element));
            }
        }
    }
}
