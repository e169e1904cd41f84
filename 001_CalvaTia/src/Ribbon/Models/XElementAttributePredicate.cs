/*
 * Tests whether an XML element has an attribute with a given name and an exactly matching value.
 */
using System.Xml.Linq;
using MelmeTor.Extensions;

namespace CalvaTia.Ribbon.Models {
    public class XElementAttributePredicate {
        private string Name { get; set; }
        private string Value { get; set; }
        public XElementAttributePredicate(string name, string value) {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// HasAttribute runs first, so Attribute(Name) is read only afterwards; string == compares
        /// ordinally and case-sensitively.
        /// </summary>
        public bool Evaluate(XElement element) {
            return element.HasAttribute(Name) && element.Attribute(Name).Value == Value;
        }

        public override string ToString() {
            return string.Format("{0} : {1}", Name, Value);
        }
    }
}
